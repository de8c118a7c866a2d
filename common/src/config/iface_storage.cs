using System;

namespace TorreNia.LanveMex.common.config
{
	/// <summary>
	/// Interface of Storage for the system settings.
	/// </summary>
	public interface IConfiguratorStorage : IDisposable
	{
		/// <summary>
		/// Entry point of the node tree that holds the stored settings.
		/// </summary>
		INode RootNode { get;}

		void Save();
	}

	/// <summary>
	/// Interface of basic node of Config. Node is like container but he contain
	/// same information about distinct element of the Config.
	/// </summary>
	public interface INode : System.Collections.IEnumerable, IDisposable
	{
		INode Parent { get; }
		string Name { get; }
		string Path { get; }

		/// <summary>
		/// Returns the existing child without creating one; MakeChild is the creating variant.
		/// </summary>
		INode GetChildNoCreate(string name);

		INode MakeChild(string name);

		/// <summary>
		/// Remove a node and all its children.
		/// </summary>
		void Remove(string name);

		void SetValue(string name, int value);
		void SetValue(string name, long value);
		void SetValue(string name, bool value);
		void SetValue(string name, float value);
		void SetValue(string name, double value);
		void SetValue(string name, string value);
		void SetValue(string name, DateTime value);

		/// <summary>
		/// Each getter returns the supplied default when no value is stored under that name.
		/// </summary>
		string GetValue(string name, string DefaultValue);
		long GetValue(string name, long DefaultValue);
		int GetValue(string name, int DefaultValue);
		bool GetValue(string name, bool DefaultValue);
		float GetValue(string name, float DefaultValue);
		double GetValue(string name, double DefaultValue);
		DateTime GetValue(string name, DateTime DefaultValue);

#region Object load/save

		/// <summary>
		/// Save an object.
		/// </summary>
		void SaveObject(string name, object value);

		/// <summary>
		/// Load an object.
		/// </summary>
		object LoadObject(string name, object default_value);

#endregion
		void Save();

		void Clear();
	}

}

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.methods.core.presentation.script.dom
{
	/// <summary>
	/// Base of a method's screen presentation: fills the results tree of one test and keeps the
	/// presentation settings of its method.
	/// </summary>
	public abstract class ScriptedDataPresentation : IMethodDataPresentation
	{
		protected ISettings m_Settings;

		public abstract bool MakePresentation(IOutputData processing_results, IPresentationTreeNode presentation_tree_node, ISettingsPack settings);

		public Category GetCategory()
		{
			return Category.Presentation;
		}

		public ISettings Get()
		{
			return m_Settings;
		}

		public void Set(ISettings settings)
		{
			m_Settings = settings;
		}

		public void Set(ISettingsPack pack)
		{
			Set(pack[GetCategory()]);
		}

		public virtual void Dispose()
		{
		}
	}
}

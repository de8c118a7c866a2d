/*
 * Workspace settings part with a single flag that allows updates by default, a copy from another
 * instance that does nothing when the source is itself, and an empty Update hook.
 */
namespace TorreNia.LanveMex.shell.physio.common.settings
{
    public class UpdateSettings : ISettings
	{
		#region Fields
		public bool AllowUpdates = true;
		#endregion
    
		public UpdateSettings()
		{}

		public UpdateSettings( UpdateSettings src )
		{
			CopyFrom( src );
		}

		public void CopyFrom( UpdateSettings src )
		{
			if ( this == src )
				return;
			AllowUpdates = src.AllowUpdates;
		}
		public void Update()
		{}
	}
}

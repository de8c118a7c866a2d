/*
 * Holds one update server entry as plain public fields: its address, display name, and whether it
 * is primary and active.
 */
namespace TorreNia.LanveMex.update.core
{
    public class UpdateSourceInfo
    {
        public string Url;
        public string Name;
        public bool IsPrimary;
        public bool IsActive;
        public UpdateSourceInfo(string url, string name, bool isPrimary, bool isActive)
        {
            Url = url;
            IsPrimary = isPrimary;
            IsActive = isActive;
            Name = name;
        }
    }
}

/*
 * Holds a database's name, organization name and comments as public string fields that start
 * empty. It also offers a copy constructor, a three-value constructor and a ToString that prints
 * all three values.
 */
namespace TorreNia.LanveMex.database
{
	/// <summary>
	/// Summary description for DbProperties.
	/// </summary>
	public class DbProperties
	{
		public string DatabaseName = string.Empty;
		public string OrganizationName = string.Empty;
		public string Comments = string.Empty;

		public DbProperties()
		{
		}

		public DbProperties(DbProperties src)
		{
			// A null source leaves all three fields at their empty defaults instead of throwing.
			if (src != null)
			{
				this.Comments = src.Comments;
				this.DatabaseName = src.DatabaseName;
				this.OrganizationName = src.OrganizationName;
			}
		}

		public DbProperties(string databaseName, string organizationName, string comments)
		{
			this.Comments = comments;
			this.DatabaseName = databaseName;
			this.OrganizationName = organizationName;
		}

		public override string ToString()
		{
			return string.Format("[DbProperties: DatabaseName = {0}, OrganizationName = {1}, Comments = {2}]", 
				this.DatabaseName,
				this.OrganizationName,
				this.Comments);
		}
	}
}

using System.Xml.Serialization;

namespace TorreNia.LanveMex.shell.personal.users
{
    public class User
    {
        #region Data

        /// <summary>
        /// username of the user
        /// </summary>
        public string Name = string.Empty;

        public int AssociatedPatientId;

        public string DatabaseFileName = string.Empty;

        /// <summary>
        /// user's password in plain text format
        /// </summary>
        [XmlIgnore]
        public string Password = string.Empty;
        
        [XmlIgnore]
        public bool HasPassword;

        #endregion Data

        #region Construction
        
        public User()
        {   
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="user"></param>
        public User(User user)
        {
            // Copies the XML-ignored password fields as well.
            AssociatedPatientId = user.AssociatedPatientId;
            DatabaseFileName = user.DatabaseFileName;
            Name = user.Name;
            Password = user.Password;
            HasPassword = user.HasPassword;
        }

        #endregion Construction

        #region Class methods
        /// <summary>
        /// Accept unique ID for a user.
        /// </summary>
        [XmlIgnore]
        public string UserId
        {
            // The ID is the database file name: it is empty until that name is set, and two users
            // with the same file share an ID.
            get { return DatabaseFileName; }
        }

        #endregion Class methods

    }
}

/*
 * Stores the list of User objects as one XML array in users.xml under the product's settings
 * folder, and looks up the patient linked to a user. Loading returns an empty list when the file
 * is missing or when any error occurs, and logs that error. Saving overwrites the file, lets
 * exceptions reach the caller and then calls FileHelpers.AddFullControlPermissionsForEveryone on
 * the written file.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Xml;//XmlWriteMode

using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.data.props.information;

using log4net;
using TorreNia.LanveMex.database;

namespace TorreNia.LanveMex.shell.personal.users
{
    public class UserHelper
    {
        private ILog log = LogManager.GetLogger(typeof(UserHelper));

        /// <summary>
        /// Static, so the path is computed once when the type is first used and is shared by all
        /// instances.
        /// </summary>
        private static readonly String users_filename = Path.Combine(ConfigManager.GetBaseSettingsFolderForCurrentProduct(), "users.xml");

        public void SaveUserList(List<User> users)
        {
            SaveUserListInFile(users, users_filename);
        }

        public List<User> LoadUserList()
        {
            return LoadUserListFromFile(users_filename);
        }

        public Patient GetAssociatedPatient(User user, DbManager database)
        {
            return database.GetDataInterface().GetPatient(user.AssociatedPatientId);
        }

        #region Generic Methods

        public List<User> LoadUserListFromFile(String filename)
        {
            List<User> users = new List<User>();
            try
            {
                // Starting with an empty array means a missing file yields an empty list instead
                // of an error.
                User[] resultList = new User[0];
                if (File.Exists(filename))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(User[]));
                    XmlTextReader xmlReader = new XmlTextReader(filename);
                    // With DTD processing prohibited, a file that contains a DTD throws during
                    // reading; the catch below logs it and the method returns the empty list.
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    resultList = (User[])deserializer.Deserialize(xmlReader);
                    xmlReader.Close();
                }
                // Users are added only after deserializing has succeeded, so any failure returns
                // an empty list, never part of the file.
                users.AddRange(resultList);
            }
            catch (Exception e)
            {
                log.Error(e);
            }
            return users;
        }

        public void SaveUserListInFile(List<User> userList, string filename)
        {
            User[] users = userList.ToArray();
            XmlSerializer serializer = new XmlSerializer(typeof(User[]));
            // This writer creates the file or overwrites an existing one, replacing the whole
            // saved list.
            XmlTextWriter xmlWriter = new XmlTextWriter(filename, Encoding.UTF8);
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.IndentChar = ' ';
            xmlWriter.Indentation = 2;
            // Passing true writes standalone="yes" in the XML declaration.
            xmlWriter.WriteStartDocument(true);
            serializer.Serialize(xmlWriter, users);
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
            FileHelpers.AddFullControlPermissionsForEveryone(filename);
        }


        #endregion
    }

}

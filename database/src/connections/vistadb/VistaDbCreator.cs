using System;
using System.IO;

using TorreNia.LanveMex.database.connections.common;
using System.Windows.Forms;

namespace TorreNia.LanveMex.database.connections.vistadb
{
    /// <summary>
    /// Creates a new VistaDB database file and returns a connector already connected to it.
    /// </summary>
    internal class VistaDbCreator : IDatabaseCreator
    {
        #region IDatabaseCreator Members

        public IDatabaseConnector CreateDatabase(IDatabaseCreationParameters parameters)
        {
            // The parameters must be VistaDbCreationParameters. Any other type throws
            // InvalidCastException.
            VistaDbCreationParameters _parameters = (VistaDbCreationParameters)parameters;

            // проверка: может такой файл уже существует? в этом случае не перезаписываем его
            if (File.Exists(_parameters.DatabaseFileName))
            {
                // An existing file is never overwritten. Creation fails with this exception
                // instead.
                throw new DatabaseAlreadyExistsException(_parameters.DatabaseFileName);
            }

            VistaDB.DDA.IVistaDBDDA dda = VistaDB.DDA.VistaDBEngine.Connections.OpenDDA();

            // создание пустой базы данных:

            string scramblingCode = Utils.DefaultScramblingCode;
            // A null or empty override keeps the default scrambling code. Otherwise the override
            // protects the file.
            if (null != _parameters.FileDbmsPasswordOverride && String.Empty != _parameters.FileDbmsPasswordOverride)
                scramblingCode = _parameters.FileDbmsPasswordOverride;

            dda.CreateDatabase(_parameters.DatabaseFileName,
                   false, // "open database in the exclusive mode" flag
                   scramblingCode,
                   1, // SQL compatibility level
                   Application.CurrentCulture.LCID,
                   false// "temp table" flag
                   );

            // The DDA handle is released before the new file is opened through the connector.
            dda.Dispose();

            // формируем outcome parameter (т.е. открываем соединение с новой базой и возвращаем его в результате)
            VistaDbConnector c = new VistaDbConnector();
            // Connect receives the same parameters, so it must open the file with the same
            // scrambling code used to create it.
            c.Connect(_parameters);

            return c;
        }

        #endregion
    }
}

// Namespaces of the database part that files import (DbGridFormBase) or alias (shell.personal DatabaseHelper)
// but from which they use no type.
namespace TorreNia.LanveMex.database.configurations { }
namespace TorreNia.LanveMex.database.utils { }
namespace TorreNia.LanveMex.database.dictionary_file_table_record { }

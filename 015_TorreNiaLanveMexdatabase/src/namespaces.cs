// Namespace of the database part that DbGridFormBase imports but from which it uses no type.
namespace TorreNia.LanveMex.database.configurations { }

/*
 * Three parts of the day numbered 1 to 3, so default 0 matches none.
 */
namespace TorreNia.LanveMex.shell.personal.reminder
{
    public enum PartOfDay
    {
        Morning = 1,
        Day = 2,
        Evening = 3,
    }
}

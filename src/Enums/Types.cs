/*
 * Archive record categories; the decimal string of each value is matched against the table list
 * Type.
 */
namespace Data_Archiver.Enums
{
    public enum Types
    {
        ALL = 0,
        POSSALES = 1,
        BACKENDSALES = 2,
        PURCHASES = 4,
        STOCKTRANSFER = 8
    }
}

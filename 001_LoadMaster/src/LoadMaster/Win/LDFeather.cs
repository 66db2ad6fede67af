/*
 * Enumeration of eight named values, from Pallet_Group to PalletPartition, in the Win namespace.
 */
namespace LoadMaster.Win
{
    public enum LDFeather
    {
        Pallet_Group,
        Suite,
        PackOrder,
        Priority,
        Seavan_Group,
        PrePonit_Upcase,
        QuantityIgnor,
        PalletPartition,
    }
}

/*
 * Holds one material group's ID and name as a plain data object.
 */
namespace InventoryStockCount
{
    public class Material
    {
        public int MaterialGroupId { get; set; }
        public string MaterialGroupName { get; set; }
    }
}

/*
 * Holds the name, description and quantity of one item as plain settable properties backed by
 * private fields.
 */
namespace LoadMaster.ExcelOperate
{
    public class InValidItem
    {
        string name;
        string description;
        int quantity;

        public string Name { get => name; set => name = value; }
        public string Description { get => description; set => description = value; }
        public int Quantity { get => quantity; set => quantity = value; }
    }
}

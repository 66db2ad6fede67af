namespace LoadMaster.DataAccess
{
    public class PackingGoodsDto
    {
    }
}

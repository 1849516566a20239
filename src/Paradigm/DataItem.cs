/*
 * Serializable record of an item's id and whether it was bought.
 */
namespace Paradigm
{
    [System.Serializable]
    public class DataItem
    {
        public int id;
        public bool buy;
    }
}

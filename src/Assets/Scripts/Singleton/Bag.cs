public class Bag
{
    private const int START_SIZE = 30;
    private const int CELL_COST = 10;

    public int size = START_SIZE;

    // every bought cell makes the next one dearer
    public int cost
    {
        get
        {
            int bought = size > START_SIZE ? size - START_SIZE : 0;
            return CELL_COST * (bought + 1);
        }
    }

    public void AddNewCell()
    {
        size++;
    }
}

/// <summary>
/// Holds a cell value, an int stored as double, with its global row and column.
/// </summary>
public class TableValue
{

    public double value;
    public int globalRow;
    public int globalCol;

    public TableValue(int value, int row,int col)
    {
        this.value = value;
        this.globalRow = row;
        this.globalCol = col;
    }
}

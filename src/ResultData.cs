/// <summary>
/// Plain data holder with public fields for one entry's result values.
/// </summary>
public class ResultData
{
    public string name;
    public int score;
    public int location;
    public int trophy;

    public long bonus;
}

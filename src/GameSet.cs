/// <summary>
/// Plain record of one game's score, destroyed-unit count, time text and gold.
/// </summary>
public class GameSet
{
	public int Score { get; set; }
	public int UnitsDestroyed { get; set; }
	public string Time;
	public int Gold;
}

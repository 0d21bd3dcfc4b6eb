namespace Facebook
{
	/// <summary>
	/// The signed-in Facebook player. PlayerName stays null until a login has fetched it.
	/// </summary>
	public class PlayerInfo
	{
		public string PlayerName { get; set; }
	}
}

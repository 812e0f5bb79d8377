public class GenericFunctions {

	/// <summary>
	/// Minutes and two-digit seconds, e.g. 75 gives "1 : 15".
	/// </summary>
	public static string GetTime(int seconds){
		return seconds / 60 + " : " + (seconds % 60).ToString("00");
	}
}

// The game's shared state between scripts and scenes.
public class handler
{
	public static string challenge_no, challenge_id, challenge_status;
	public static float score, totalscore, slow;
	public static int chance, tap, inventory;
	public static bool clear, clearObs;
}

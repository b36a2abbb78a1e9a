/// <summary>
/// The player's rubies, saved.
/// </summary>
public class CurrencyController
{
	private const string KEY = "ruby_balance";

	public static int GetBalance()
	{
		return CPlayerPrefs.GetInt(KEY);
	}

	public static void CreditBalance(int value)
	{
		CPlayerPrefs.SetInt(KEY, GetBalance() + value);
	}

	/// <summary>
	/// Callers check the balance first.
	/// </summary>
	public static void DebitBalance(int value)
	{
		CPlayerPrefs.SetInt(KEY, GetBalance() - value);
	}
}

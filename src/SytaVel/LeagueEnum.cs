/*
 * League enums: registration availability, failure kinds, and current versus last league.
 */
namespace SytaVel
{
	public enum AvailbltyState
	{
		NotAvailble,
		Registered,
		NotRegister
	}

	public enum FuncErrorState
	{
		Offline,
		NotAvailbe,
		CantUseLastWeek,
		OtherErrors,
		LeagueOver
	}

	public enum LeagueState
	{
		Current,
		Last
	}
}

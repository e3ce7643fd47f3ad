/*
 * League enums: registration availability, failure kinds, and current versus last league.
 */
namespace SytaVel
{
	public enum AvailbltyState
	{
		NotAvailble,
		Registered,
		NotRegister,
		Loading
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
		Last,
		Ended
	}
}

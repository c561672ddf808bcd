/// <summary>
/// Ten tablecloth choices, obrus_01 to obrus_10, valued 0 to 9.
/// </summary>
public enum TableclothTypes{
		obrus_01,
		obrus_02,
		obrus_03,
		obrus_04,
		obrus_05,
		obrus_06,
		obrus_07,
		obrus_08,
		obrus_09,
		obrus_10,
	}

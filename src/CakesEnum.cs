 	/// <summary>
 	/// Names nine muffin decorations; values are implicit, so zwykly is 0 and kokos is 8.
 	/// </summary>
 	public enum CakesEnum{
		decorating_muffin_01_zwykly,
		decorating_muffin_02_truskawka,
		decorating_muffin_03_banan,
		decorating_muffin_04_jablko,
		decorating_muffin_05_pomarancza,
		decorating_muffin_06_wisnia,
		decorating_muffin_07_jagoda,
		decorating_muffin_08_czekolada,
		decorating_muffin_09_kokos
	}

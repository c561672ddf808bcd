/// <summary>
/// Names seventeen candle decorations: seven normal ones valued 0 to 6, then ten paski ones valued
/// 7 to 16.
/// </summary>
public enum CandlesTypes{
		decorating_candle_normal_01,
		decorating_candle_normal_02,
		decorating_candle_normal_03,
		decorating_candle_normal_04,
		decorating_candle_normal_05,
		decorating_candle_normal_06,
		decorating_candle_normal_07,
		decorating_candle_paski_01,
		decorating_candle_paski_02,
		decorating_candle_paski_03,
		decorating_candle_paski_04,
		decorating_candle_paski_05,
		decorating_candle_paski_06,
		decorating_candle_paski_07,
		decorating_candle_paski_08,
		decorating_candle_paski_09,
		/// <summary>
		/// paski_010 follows paski_09 and holds value 16.
		/// </summary>
		decorating_candle_paski_010,
		
	}

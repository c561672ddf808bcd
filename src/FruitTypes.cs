/// <summary>
/// Names twenty-three fruit decorations whose values come from their position, starting at 0.
/// </summary>
public enum FruitTypes{
		decorating_fruit_01,
		decorating_fruit_02,
		decorating_fruit_03,
		decorating_fruit_04,
		decorating_fruit_05,
		decorating_fruit_06,
		decorating_fruit_07,
		decorating_fruit_08,
		decorating_fruit_09,
		decorating_fruit_10,
		decorating_fruit_11,
		decorating_fruit_12,
		decorating_fruit_13,
		decorating_fruit_14,
		decorating_fruit_15,
		/// <summary>
		/// No member is numbered 16, so fruit_17 has value 15 and each later suffix exceeds its
		/// value by two.
		/// </summary>
		decorating_fruit_17,
		decorating_fruit_18,
		decorating_fruit_19,
		decorating_fruit_20,
		decorating_fruit_21,
		decorating_fruit_22,
		decorating_fruit_23,
		decorating_fruit_24,
		
	}

/// <summary>
/// Lists fruit choices whose name numbers equal their implicit values; fruits_0_not_chosen is 0,
/// the type's default.
/// </summary>
public enum FruitsType
{
	fruits_0_not_chosen,
	fruits_1_apples,
	fruits_2_banans,
	fruits_3_peaches,
	fruits_4_ananas,
	fruits_5_strawberries,
	fruits_6_pear,
	fruits_7_watermelon,
	fruits_8_plum,
	fruits_9_cherries,
	fruits_10_blueberries,
	fruits_11_wildstrawberries,
	fruits_12_blackberries,
	fruits_13_raspberries
}

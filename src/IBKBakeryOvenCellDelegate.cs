// What an oven cell of the bakery asks of its screen.
public interface IBKBakeryOvenCellDelegate
{
	void AddOven();
	void CookOn(BKOven oven);
}

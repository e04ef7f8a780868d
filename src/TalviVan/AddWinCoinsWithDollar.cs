/*
 * Shows counter values with a leading $ and group separators, and strips the $ again when reading
 * the label back, so AddWinCoins can resume counting from the displayed text.
 */
namespace TalviVan
{
    public class AddWinCoinsWithDollar : AddWinCoins
    {
        public override void ShowLabelCoins(long coins)
        {
            if (coins < 10)
            {
                _coinsLabel.text = "$" + coins.ToString();
            }
            else
            {
                // N0 gives grouping with no decimals; with a comma separator, 1500 shows as
                // $1,500.
                _coinsLabel.text = string.Format("${0:N0}", coins);
            }
        }

        public override long GetLabelCoins()
        {
            if (_coinsLabel.text.Trim() == string.Empty)
            {
                return 0;
            }

            // Drops the first character, expected to be the "$" written by ShowLabelCoins.
            return long.Parse(_coinsLabel.text.Substring(1).Replace(",", string.Empty));
        }
    }
}

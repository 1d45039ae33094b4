public static class CountryCode
{
    /// <summary>The flag sprites are named by country code.</summary>
    public static void UpdateCountryFlag(UISprite flag, string countryCode)
    {
        flag.spriteName = countryCode;
    }
}

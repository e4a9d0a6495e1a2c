/// <summary>
/// Store choices; GooglePlay is 0 and so the default value.
/// </summary>
public enum UniRateMarketType
{
	GooglePlay,
	AmazonAppstore
}

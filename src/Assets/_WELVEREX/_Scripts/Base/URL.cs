/// <summary>
/// Names link targets as enum members; beyondthosehills has value zero and is the default.
/// </summary>
public enum URL
{
	beyondthosehills
	, ZalvoNia
	, Facebook
	, Twitter
	, Tumblr
	, RateApp
	, email
	, AppStore_Universal
}

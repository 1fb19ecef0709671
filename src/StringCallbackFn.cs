/// <summary>
/// Callback that receives one string, such as the outcome of an advert.
/// </summary>
public delegate void StringCallbackFn(string value);

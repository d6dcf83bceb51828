/// <summary>
/// Callback that receives a single value of type T.
/// </summary>
public delegate void GenericCallback<T>(T value);

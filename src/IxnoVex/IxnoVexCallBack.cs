namespace IxnoVex
{
	/// <summary>A store answer: error is null on success; message is the purchase's result.</summary>
	public delegate void IxnoVexCallBack(string error, string message);
}

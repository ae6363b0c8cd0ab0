/*
 * Event payload pairing a purchase success flag with the product it concerns.
 */
using System;
public class IapEventArgs : EventArgs
{
	public IapEventArgs (bool success,IapProduct product)
	{
		Success = success;
		IapProduct = product;
	}
	public virtual bool Success { get; set;}
	public virtual IapProduct IapProduct{ get; set;}
}

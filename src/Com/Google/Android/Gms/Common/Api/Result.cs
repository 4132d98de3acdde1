/*
 * Declares Result, whose getStatus reports the outcome as a Status.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus ();
	}
}

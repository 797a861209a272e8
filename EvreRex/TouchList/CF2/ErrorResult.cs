/*
 * Implicitly wraps a GpStatus in an ErrorResult and throws an Exception whenever the status is
 * anything other than Ok.
 */
using System;
using System.Runtime.InteropServices;

namespace EvreRex.TouchList.CF2
{
	[ComVisible(false)]
	internal sealed class ErrorResult	
	{
		public static implicit operator ErrorResult(GpStatus result)
		{
			ErrorResult errorResult = new ErrorResult();
			errorResult.Code = result;
			if (result != GpStatus.Ok)
			{
				throw new Exception(string.Format(Messages.up(1082320594), result));
			}
			return errorResult;
		}

		public GpStatus Code;
	}
}

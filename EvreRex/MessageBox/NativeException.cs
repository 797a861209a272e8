/*
 * Exception type that holds nothing beyond what Exception holds; its constructors pass the message
 * and inner exception straight to the base.
 */
using System;

namespace EvreRex.MessageBox
{
    public class NativeException : Exception
    {
        public NativeException(string sMessage) : base(sMessage)
        {
        }

        public NativeException(string sMessage, Exception innerException) : base (sMessage, innerException)
        {
        }

        public NativeException()
        {
        }
    }   
}

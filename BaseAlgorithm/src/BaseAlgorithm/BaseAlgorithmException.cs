using System;

namespace BaseAlgorithm
{
    /// <summary>
    /// The library's error: a Turkish message and the name of the method that raised it. Callers
    /// wrap the errors of the levels below as the inner exception.
    /// </summary>
    public class BaseAlgorithmException : Exception
    {
        public string MethodName { get; private set; }

        public BaseAlgorithmException(string pMessage, string pMethodName) : base(pMessage)
        {
            MethodName = pMethodName;
        }

        public BaseAlgorithmException(string pMessage, string pMethodName, Exception pInnerException) : base(pMessage, pInnerException)
        {
            MethodName = pMethodName;
        }
    }
}

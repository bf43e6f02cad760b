// Stand-in for the maker's GeT.Util library: the error a refused sign-in or token ends in.
using System;

namespace GeT.Util.Net
{
    public class AuthenticationFailure : Exception
    {
        public AuthenticationFailure(string message) : base(message)
        {
        }
    }
}

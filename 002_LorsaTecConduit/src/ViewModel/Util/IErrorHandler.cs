/*
 * Receives exceptions that are handed to the implementer for handling.
 */
using System;


namespace LorsaTec.Conduit.ViewModel.Util
{
    public interface IErrorHandler
    {
        void HandleError(Exception e);
    }
}

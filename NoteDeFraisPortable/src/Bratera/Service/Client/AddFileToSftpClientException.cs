/*
 * Exception type with the three standard constructors, each passing any given message and inner
 * exception straight to Exception.
 */
using System;

namespace Bratera.Service.Client
{
    public class AddFileToSftpClientException : Exception
    {
        public AddFileToSftpClientException() { }
        public AddFileToSftpClientException(string message) :base(message) { }
        public AddFileToSftpClientException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}

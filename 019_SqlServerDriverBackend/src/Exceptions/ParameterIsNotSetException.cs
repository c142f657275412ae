/*
 * Exception whose message names the index of a parameter that was not set.
 */
namespace SqlServerDriver.Backend.Exceptions
{
    public class ParameterIsNotSetException : Exception
    {
        public ParameterIsNotSetException(int index) : base($"Parameter with index {index} is not set")
        {
        }
    }
}

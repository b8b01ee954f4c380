namespace CaseBuilder
{
    /// <summary> Provides an enumeration of possible responses to Specific calls </summary>
    public enum FileBuilderResponse
    {
        /// <summary> The operation completed successfully </summary>
        Success = 0,

        /// <summary> The operation failed </summary>
        Failed,

        /// <summary> The operation was invalid at this time </summary>
        InvalidOperation,

        /// <summary> The object is no longer in a valid state </summary>
        ObjectCorrupted,

        /// <summary> One or more parameters to the operation are invalid </summary>
        ParameterCorrupted,

        /// <summary> The operation returned successfully, but with unexpected parameters </summary>
        ParameterUnexpected,

        /// <summary> The resource could not be found </summary>
        ResourceNotFound,

        /// <summary> An unknown/unexpected failure occurred </summary>
        UnknownFailure,

        /// <summary> The object must be owned before an operation may proceed </summary>
        ObjectMustBeOwned,

        /// <summary> The requested operation is not supported or implemented at this time </summary> 
        OperationNotImplemented
    }
}

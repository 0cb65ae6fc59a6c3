using System;

namespace OffsetPath
{
    /// <summary>
    /// Raised when two groups with their own main node are merged.
    /// </summary>
    public class CustomException : Exception
    {

        public CustomException(string message)
            : base(message)
        {
        }

    }
}

/*
 * Unboxes the argument as a Guid and runs the session check with throwException set.
 */
using System;

namespace Renrotec.WebServices.ValidationHandlers
{
    public class SessionValidator : IApiValidator
    {
        public void Validate(object value)
        {
            Validators.ValidateSessionWithThrowExceptionOption((Guid)value, throwException: true);
        }
    }
}

/*
 * Unboxes the argument as a Guid and runs the device check with throwException set.
 */
using System;

namespace Renrotec.WebServices.ValidationHandlers
{
    public class DeviceValidator : IApiValidator
    {
        public void Validate(object value)
        {
            Validators.ValidateDeviceWithThrowExceptionOption((Guid)value, throwException: true);
        }
    }
}

namespace Renrotec.WebServices.ValidationHandlers
{
    /// <summary>
    /// Checks one argument of a service operation; throws a fault when the value is not valid.
    /// </summary>
    public interface IApiValidator
    {
        void Validate(object value);
    }
}

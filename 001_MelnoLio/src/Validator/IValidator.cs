/*
 * Single-method contract; each validator here reports failure by throwing.
 */
namespace MelnoLio.Validator
{
    public interface IValidator<in T>
    {
        void IsValid(T t);
    }
}

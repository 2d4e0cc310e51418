namespace Ac.Products.Core
{
    /// <summary>
    /// A command offered by a product component. The add-in only names this type (as an alias);
    /// it declares no members of its own.
    /// </summary>
    public interface ICommand
    {
    }
}

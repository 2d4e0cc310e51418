// Declares the namespace MideLia.CncUtils.CommandConfiguration. The add-in's files import it with a using line, but none of
// them calls a type of it that belongs here so far, so it holds no types.
namespace MideLia.CncUtils.CommandConfiguration
{
}

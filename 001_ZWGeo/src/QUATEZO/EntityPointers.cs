/*
 * Callback signatures keyed by an entity handle string; the second also passes a parameter name
 * and value.
 */
namespace QUATEZO
{
    public delegate void EntitySelectorPointer(string EntityHandle);
    public delegate void ModificatorPointer(string EntityHandle, string parameter, string Value);

}

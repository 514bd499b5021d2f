using System.Collections.Generic;

namespace GIS.ViewModel
{
    /// <summary>
    /// Symbol library folders by name.
    /// </summary>
    public interface ILibrariesRepo
    {
        Dictionary<string, string> Maps { get; }
    }
}

using System.Drawing;

namespace Solvano.GenericAppTree.Contracts
{
	/// <summary>
	/// An item that the app tree shows as a leaf under the folders of its Path, split at '/'.
	/// </summary>
	public interface IAppTreeDataProvider
	{
		string Name { get; }

		string Path { get; }

		Bitmap Icon { get; }

		/// <summary>
		/// Items that return false are left out of the tree.
		/// </summary>
		bool CanBeDisplayed { get; }
	}
}

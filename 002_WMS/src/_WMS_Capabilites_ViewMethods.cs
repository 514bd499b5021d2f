/*
 * WinForms extension methods that show capabilities in controls and read back the user's layer
 * choice. Display fills a tree with layer titles, and GetLayers returns the checked titles, which
 * suit WMSLayers.Select. The combo and text helpers show coordinate systems, formats and size
 * limits.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace WMS
{
  public static class WMS_Capabilites_View
  {
    public static void Display(this TreeView tree, WMSCapabilities capabilities)
    {
      tree.Nodes.Clear();
      var rootNode = tree.Nodes.Add(capabilities.Title);

      for (int i = 0; i < capabilities.Layers.Count; i++)
      {
        var layer = capabilities.Layers[i];
        var lr = rootNode.Nodes.Add(layer.Title);
        // Every layer starts checked, so GetLayers returns all titles until the user clears some.
        lr.Checked = true;
      }
      rootNode.Checked = true;

      tree.ExpandAll();
    }

    public static List<string> GetLayers(this TreeView tree)
    {
      List<string> r = new List<string>();
      if (tree.Nodes.Count == 0)
      {
        return r;
      }

      // Only children of the first root node count; deeper nodes are ignored.
      var root = tree.Nodes[0];
      foreach (TreeNode m in root.Nodes)
      {
        if (m.Checked)
        {
          r.Add(m.Text);
        }
      }

      return r;
    }

    public static void DisplayCRS(this ComboBox list, WMSCapabilities capabilities)
    {
      list.Items.Clear();

      for (int i = 0; i < capabilities.CRS.Count; i++)
      {
        list.Items.Add(capabilities.CRS[i].Value());
      }

      // Selecting the first item raises SelectedIndexChanged; an empty list leaves the selection
      // unset.
      if (list.Items.Count > 0)
      {
        list.SelectedIndex = 0;
      }
    }

    public static void DisplayFileFormats(this ComboBox list, WMSCapabilities capabilities)
    {
      list.Items.Clear();

      for (int i = 0; i < capabilities.ImagesFormats.Count; i++)
      {
        list.Items.Add(capabilities.ImagesFormats[i].Value());
      }

      if (list.Items.Count > 0)
      {
        list.SelectedIndex = 0;
      }
    }

    public static void DisplayWidth(this RichTextBox edit, WMSCapabilities capabilities)
    {
      // Without a MaxWidth the box keeps its previous text.
      if(capabilities.Width == null)
      {
        return;
      }

      edit.Text = capabilities.Width.Value();
    }

    public static void DisplayHeight(this RichTextBox edit, WMSCapabilities capabilities)
    {
      if (capabilities.Height == null)
      {
        return;
      }

      edit.Text = capabilities.Height.Value();
    }

    public static void Display(this PropertyGrid grid, WMSCapabilities capabilities)
    {
    }
  }

  public class WMS_Capabilities_mem
  {
    /// <summary>
    /// Set by each WMS_Grid_View constructor, so it holds the capabilities given to the most recent
    /// one.
    /// </summary>
    public static WMSCapabilities _mem;
  }

  public class WMS_Capabilities_Request
  {
  }
}

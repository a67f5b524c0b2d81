using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Tree of the manifest's image folders. Its DrawMode is OwnerDrawAll: it draws its nodes
	/// itself, light text on dark, the selected row highlighted, and the shows that are not
	/// viewed (TreeNodeTag.Displayed false) marked, greyed with everything below them.
	/// </summary>
	public class ImageFolderTree : System.Windows.Forms.TreeView
	{
		private OptionsFile m_OptionsFile = null;

		public ImageFolderTree()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}

		public OptionsFile OptionsFileObject
		{
			get { return m_OptionsFile; }
			set { m_OptionsFile = value; }
		}

		/// <summary>
		/// The node below nodes whose FullPath is strFullPath, or null.
		/// </summary>
		public TreeNode FindNodeByFullPath(string strFullPath, TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.FullPath == strFullPath)
				{
					return node;
				}

				TreeNode nodeFound = FindNodeByFullPath(strFullPath, node.Nodes);
				if (nodeFound != null)
				{
					return nodeFound;
				}
			}

			return null;
		}

		/// <summary>
		/// Selects the node at nIndex in nodes, if there is one.
		/// </summary>
		public void SelectNodeByIndex(int nIndex, TreeNodeCollection nodes)
		{
			if (nodes != null && nIndex >= 0 && nIndex < nodes.Count)
			{
				SelectedNode = nodes[nIndex];
			}
		}

		/// <summary>
		/// False when the node or a node above it carries a TreeNodeTag that is not Displayed.
		/// </summary>
		public static bool IsNodeDisplayed(TreeNode node)
		{
			for (TreeNode n = node; n != null; n = n.Parent)
			{
				TreeNodeTag tnt = n.Tag as TreeNodeTag;
				if (tnt != null && !tnt.Displayed)
				{
					return false;
				}
			}

			return true;
		}

		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			if (e.Node == null || e.Bounds.Height == 0)
			{
				return;
			}

			Graphics g = e.Graphics;
			Rectangle rcRow = new Rectangle(0, e.Bounds.Top, ClientSize.Width, ItemHeight);
			bool bSelected = (e.State & TreeNodeStates.Selected) != 0 || e.Node == SelectedNode;
			bool bDisplayed = IsNodeDisplayed(e.Node);

			using (SolidBrush brsBack = new SolidBrush(BackColor))
			{
				g.FillRectangle(brsBack, rcRow);
			}
			if (bSelected)
			{
				Color clrSel = Focused ? Color.FromArgb(51, 102, 170) : Color.FromArgb(70, 70, 70);
				using (SolidBrush brsSel = new SolidBrush(clrSel))
				{
					g.FillRectangle(brsSel, rcRow.Left, rcRow.Top + 1, rcRow.Width, rcRow.Height - 2);
				}
			}

			// Text starts where the tree places the node's label; its expand glyph sits to the left
			int x = e.Node.Bounds.Left;
			if (e.Node.Nodes.Count > 0)
			{
				int cx = x - Indent / 2;
				int cy = rcRow.Top + rcRow.Height / 2;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				using (SolidBrush brsGlyph = new SolidBrush(Color.FromArgb(170, 170, 170)))
				{
					if (e.Node.IsExpanded)
					{
						g.FillPolygon(brsGlyph, new Point[] { new Point(cx - 5, cy - 3), new Point(cx + 5, cy - 3), new Point(cx, cy + 3) });
					}
					else
					{
						g.FillPolygon(brsGlyph, new Point[] { new Point(cx - 3, cy - 5), new Point(cx + 3, cy), new Point(cx - 3, cy + 5) });
					}
				}
				g.SmoothingMode = SmoothingMode.Default;
			}

			string strText = OptionsFile.GetGuidStrippedPath(e.Node.Text);
			Color clrText = bDisplayed ? Color.FromArgb(230, 230, 230) : Color.FromArgb(120, 120, 120);
			TextRenderer.DrawText(g, strText, Font, new Point(x, rcRow.Top + (rcRow.Height - Font.Height) / 2), clrText, TextFormatFlags.NoPrefix);

			TreeNodeTag tntOwn = e.Node.Tag as TreeNodeTag;
			if (tntOwn != null && !tntOwn.Displayed)
			{
				// Shows that are not viewed are marked after their name
				Size szText = TextRenderer.MeasureText(g, strText, Font, Size.Empty, TextFormatFlags.NoPrefix);
				using (Font fntMark = new Font(Font.FontFamily, Font.Size * 0.75f, FontStyle.Italic))
				{
					TextRenderer.DrawText(g, "(not viewed)", fntMark, new Point(x + szText.Width + 8, rcRow.Top + (rcRow.Height - fntMark.Height) / 2),
						Color.FromArgb(120, 120, 120), TextFormatFlags.NoPrefix);
				}
			}
		}
	}
}

/*
 * A WinForms panel that shows order items as a tree and fills a detail box with price, tax and
 * total for the clicked node. BindOrderItemData rebuilds the tree. Each order item becomes a root
 * node, which can hold "Adjustments", "Components" and "Serving Options" group nodes, and each
 * component can hold its own "Serving Options" group. Every data node keeps its DTO in Tag. The
 * click handler reads that Tag, or sums a group's children, and the double-click handler opens a
 * property grid on the Tag. Server supplies display names, so it should be set before binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Renrotec.DAL.DTO;
using Renrotec.ManagementInspector.Objects.Display;
using Renrotec.ManagementInspector.Forms;
using Renrotec.WinApi.Objects;
using PropertyGrid = Renrotec.ManagementInspector.Forms.PropertyGrid;

namespace Renrotec.ManagementInspector.Panels
{
    public partial class OrderItemDetailv2 : UserControl
    {
        public OrderItemDetailv2()
        {
            InitializeComponent();
        }

        public RenrotecServer Server { get; set; }

        protected bool AllowFilter = true;

        /// <summary>
        /// Texts of the group nodes. The click handler uses them to spot groups to subtotal, and
        /// the double-click handler uses them to skip groups. Data nodes always have "name: amount"
        /// text, so they never match.
        /// </summary>
        private string[] labelNodes = new[] { "Components", "Serving Options", "Adjustments" };

        private List<OrderItemDisplay> OrderItems { get; set; }

        /// <summary>
        /// Replaces the whole tree with the given items. A null list throws at the foreach.
        /// </summary>
        public void BindOrderItemData(List<Renrotec.DAL.DTO.OrderItems.OrderItem> orderItems)
        {
            List<OrderItemDisplay> orderItemsDisplay = new List<OrderItemDisplay>();

            tvOrderItems.Nodes.Clear();

            foreach (Renrotec.DAL.DTO.OrderItems.OrderItem o in orderItems)
            {
                TreeNode orderItemParentNode = new TreeNode();
                try
                {
                    // Root text is "menu item name: extended price". When the extended price
                    // differs from the base price, BasePrice is appended in parentheses in its
                    // default string form, e.g. "Burger: $12.50 (10.00)".
                    orderItemParentNode.Text = string.Format("{0}: {1}", Server.MenuItems[o.MenuItemId], o.ExtendedPrice.ToString("c"));
                    if(o.ExtendedPrice != o.BasePrice)
                    {
                        orderItemParentNode.Text += string.Format(" ({0})", o.BasePrice);
                    }
                }
                catch (Exception)
                {
                    // Any exception from the name lookup lands here, including a missing key or a
                    // null Server. The node then shows the raw MenuItemId instead of a name.
                    orderItemParentNode.Text = string.Format("{0}: {1}", o.MenuItemId, o.ExtendedPrice.ToString("c"));
                }

                // The click and double-click handlers decide what to show purely from the runtime
                // type of Tag.
                orderItemParentNode.Tag = o;

                // The Adjustments group is added only when the list is non-null and non-empty, so
                // no empty group appears.
                if (o.OrderItemAdjustments != null && o.OrderItemAdjustments.Count > 0)
                {
                    TreeNode adjustmentNode = new TreeNode("Adjustments");
                    foreach (var adjustment in o.OrderItemAdjustments)
                    {
                        TreeNode adj = new TreeNode();
                        adj.Text = string.Format("{0}: {1}", adjustment.AdjustmentReasonDescription, adjustment.AppliedAdjustmentAmount);
                        adj.Tag = adjustment;

                        adjustmentNode.Nodes.Add(adj);
                    }
                    orderItemParentNode.Nodes.Add(adjustmentNode);
                }

                // Component names come from Server.Components, with the same ID fallback on
                // failure.
                if (o.Components.Count > 0)
                {
                    TreeNode componentRootNode = new TreeNode("Components");

                    foreach (Renrotec.DAL.DTO.OrderItems.OrderItemComponent orderItemComponent in o.Components)
                    {
                        TreeNode subNode = new TreeNode();
                        try
                        {
                            subNode.Text = string.Format("{0}: {1}", Server.Components[orderItemComponent.ComponentId], orderItemComponent.Price.ToString("c"));
                        }
                        catch (Exception)
                        {
                            subNode.Text = string.Format("{0}: {1}", orderItemComponent.ComponentId, orderItemComponent.Price.ToString("c"));
                        }

                        subNode.Tag = orderItemComponent;

                        // Serving options that belong to a component nest under that component,
                        // not under the order item.
                        if (orderItemComponent.MenuItemComponentServingOptions != null)
                        {
                            TreeNode servingOptionsNode = new TreeNode("Serving Options");
                            foreach (Renrotec.DAL.DTO.OrderItems.OrderItemServingOption servingOption in orderItemComponent.MenuItemComponentServingOptions)
                            {
                                TreeNode servingOptionNode = new TreeNode();
                                try
                                {
                                    servingOptionNode.Text = string.Format("{0}: {1}", Server.ServingOptions[servingOption.ServingOptionId], servingOption.Price.ToString("c"));
                                }
                                catch (Exception)
                                {
                                    servingOptionNode.Text = string.Format("{0}: {1}", servingOption.ServingOptionId, servingOption.Price.ToString("c"));
                                }

                                servingOptionNode.Tag = servingOption;

                                servingOptionsNode.Nodes.Add(servingOptionNode);
                            }
                            // An empty serving-option list adds no empty group node.
                            if (servingOptionsNode.Nodes.Count > 0)
                            {
                                subNode.Nodes.Add(servingOptionsNode);
                            }
                        }
                        componentRootNode.Nodes.Add(subNode);
                    }

                    if (componentRootNode.Nodes.Count > 0)
                    {
                        orderItemParentNode.Nodes.Add(componentRootNode);
                    }
                }


                // Item-level serving options get their own group, with the same "Serving Options"
                // text as the component-level groups.
                if (o.ServingOptions != null)
                {
                    TreeNode servingOptionsNode = new TreeNode("Serving Options");
                    foreach (var servingOption in o.ServingOptions)
                    {
                        TreeNode servingOptionNode = new TreeNode();
                        try
                        {
                            servingOptionNode.Text = string.Format("{0}: {1}", Server.ServingOptions[servingOption.ServingOptionId], servingOption.Price.ToString("c"));
                        }
                        catch (Exception)
                        {
                            servingOptionNode.Text = string.Format("{0}: {1}", servingOption.ServingOptionId, servingOption.Price.ToString("c"));
                        }

                        servingOptionNode.Tag = servingOption;

                        servingOptionsNode.Nodes.Add(servingOptionNode);
                    }
                    if (servingOptionsNode.Nodes.Count > 0)
                    {
                        orderItemParentNode.Nodes.Add(servingOptionsNode);
                    }
                }

                tvOrderItems.Nodes.Add(orderItemParentNode);
            }
            // Everything starts collapsed except the first order item, which is fully expanded.
            // GetNodeCount(true) > 0 ensures Nodes[0] exists.
            tvOrderItems.CollapseAll();
            if(tvOrderItems.GetNodeCount(true) > 0)
            {
                tvOrderItems.Nodes[0].ExpandAll();
            }
        }

        /// <summary>
        /// Fills the detail box for the clicked node from its Tag. Group nodes have no Tag, so they
        /// match no type check; they show subtotals only if they have children.
        /// </summary>
        private void tvOrderItems_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Cleared first so values from the previously clicked node never linger.
            txtBasePrice.Text =
            txtAmount.Text =
            txtTax.Text =
            txtTotal.Text = string.Empty;

            if (e.Node != null)
            {

                // Base price is shown only for order-item root nodes.
                txtBasePrice.Visible = e.Node.Tag is Renrotec.DAL.DTO.OrderItems.OrderItem;
                lblBasePrice.Visible = e.Node.Tag is Renrotec.DAL.DTO.OrderItems.OrderItem;

                txtDescription.Text = e.Node.Text;

                // Total is ExtendedPrice plus TaxOwed, e.g. 12.50 + 1.00 shows 13.50.
                if (e.Node.Tag is Renrotec.DAL.DTO.OrderItems.OrderItem)
                {
                    var item = e.Node.Tag as Renrotec.DAL.DTO.OrderItems.OrderItem;

                    txtBasePrice.Text = item.BasePrice.ToString("c");
                    txtAmount.Text = item.ExtendedPrice.ToString("c");
                    txtTax.Text = item.TaxOwed.ToString("c");
                    txtTotal.Text = (item.ExtendedPrice + item.TaxOwed).ToString("c");
                }

                if (e.Node.Tag is Renrotec.DAL.DTO.OrderItems.OrderItemComponent)
                {
                    var item = e.Node.Tag as Renrotec.DAL.DTO.OrderItems.OrderItemComponent;

                    txtAmount.Text = item.Price.ToString("c");
                    txtTax.Text = item.Tax.ToString("c");
                    txtTotal.Text = (item.Price + item.Tax).ToString("c");
                }

                if (e.Node.Tag is Renrotec.DAL.DTO.OrderItems.OrderItemServingOption)
                {
                    var item = e.Node.Tag as Renrotec.DAL.DTO.OrderItems.OrderItemServingOption;

                    txtAmount.Text = item.Price.ToString("c");
                    txtTax.Text = item.Tax.ToString("c");
                    txtTotal.Text = (item.Price + item.Tax).ToString("c");
                }

                // Adjustments carry no tax here: Tax and Total get the plain text "0", not a
                // currency string.
                if (e.Node.Tag is Renrotec.DAL.DTO.OrderAdjustment)
                {
                    var item = e.Node.Tag as Renrotec.DAL.DTO.OrderAdjustment;

                    txtAmount.Text = item.AppliedAdjustmentAmount.ToString("c");
                    txtTax.Text = "0";
                    txtTotal.Text = "0";
                }

                // For a group node, the description gains " [TOTALS]" and the amount fields are
                // overwritten with its children's sums.
                if (e.Node.Nodes.Count > 0 && labelNodes.Contains(e.Node.Text))
                {
                    txtDescription.Text = e.Node.Text + " [TOTALS]";
                    SubTotalChildNodes(e.Node.Nodes);
                }
            }
        }

        /// <summary>
        /// Sums only the direct children of a group. For "Components", serving options nested under
        /// each component are not included. Two components at 2.00/0.10 and 3.00/0.20 give amount
        /// 5.00, tax 0.30 and total 5.30.
        /// </summary>
        private void SubTotalChildNodes(TreeNodeCollection nodes)
        {
            decimal running = 0.0M;
            decimal tax = 0.0M;

            foreach (TreeNode childNode in nodes)
            {
                if (childNode.Tag is Renrotec.DAL.DTO.OrderItems.OrderItemComponent)
                {
                    var item = childNode.Tag as Renrotec.DAL.DTO.OrderItems.OrderItemComponent;
                    running += item.Price;
                    tax += item.Tax;
                }

                if (childNode.Tag is Renrotec.DAL.DTO.OrderItems.OrderItemServingOption)
                {
                    var item = childNode.Tag as Renrotec.DAL.DTO.OrderItems.OrderItemServingOption;
                    
                    running += item.Price;
                    tax += item.Tax;
                }

                if (childNode.Tag is Renrotec.DAL.DTO.OrderAdjustment)
                {
                    var item = childNode.Tag as Renrotec.DAL.DTO.OrderAdjustment;

                    // Adjustment amounts are added as stored, so their sign decides whether they
                    // raise or lower the subtotal. They add no tax.
                    running += item.AppliedAdjustmentAmount;
                }
            }

            txtAmount.Text = (running).ToString("c");
            txtTax.Text = (tax).ToString("c");
            txtTotal.Text = (running + tax).ToString("c");               
        }

        /// <summary>
        /// Opens a modal property grid on the double-clicked node's DTO. Group label nodes are
        /// skipped.
        /// </summary>
        private void tvOrderItems_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                if (e.Node != null && !labelNodes.Contains(e.Node.Text))
                {
                    PropertyGrid pg = new Forms.PropertyGrid();
                    // The dialog title uses the Tag's full type name.
                    pg.Text = string.Format("{0} Detail", e.Node.Tag.GetType());
                    pg.SetObject(e.Node.Tag);
                    pg.ShowDialog();
                }
            }
            catch (Exception)
            {
                // Any exception while building or showing the grid is reported with this message
                // instead of being rethrown.
                MessageBox.Show("Display for this type not currently supported. Try the parent node.");
            }
        }
    }
}

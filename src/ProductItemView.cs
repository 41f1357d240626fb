/*
 * One product in the chooser: description (also shown as its tooltip), included parts, trial and
 * modify state, sort order, disabled message, image, and its parent and child products.
 */
using System.Collections.Generic;

namespace InstallerWPFUI
{
    /// <summary>
    /// Adds product-specific display state to the checkable item. Every setter stores the value and
    /// raises a notice named after its property, without checking whether the value changed.
    /// </summary>
    public class ProductItemView : ProductItemViewBase
    {
        string description;
        string[] includes;
        bool isTrial;
        bool isShowTrial;
        int sortIndex;
        string disabledMessage;
        bool isCanModify;
        string imageName;

        /// <summary>
        /// Childs and Parents are created here and have private setters, so they are never null.
        /// Links between products are made by adding to these same lists.
        /// </summary>
        public ProductItemView(string name, string displayName)
            : base(name, displayName)
        {
            Childs = new List<ProductItemView>();
            Parents = new List<ProductItemView>();
        }

        /// <summary>
        /// Setting it also sets Tooltip to the same text without a link.
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
                // Runs after the Description notice, so a handler for that notice still sees the
                // old Tooltip. The new tooltip has a null link and raises its own Tooltip notice.
                Tooltip = new TextWithLinksViewModelController().CreateViewModel(description, null);
            }
        }
        /// <summary>
        /// The array is kept by reference, so changing one of its elements raises no notice.
        /// </summary>
        public string[] Includes
        {
            get { return includes; }
            set
            {
                includes = value;
                OnPropertyChanged("Includes");
            }
        }
        public bool IsTrial
        {
            get { return isTrial; }
            set
            {
                isTrial = value;
                OnPropertyChanged("IsTrial");
            }
        }
        public bool IsShowTrial
        {
            get { return isShowTrial; }
            set
            {
                isShowTrial = value;
                OnPropertyChanged("IsShowTrial");
            }
        }
        /// <summary>
        /// Only stored here; nothing in this class orders items by it.
        /// </summary>
        public int SortIndex
        {
            get { return sortIndex; }
            set
            {
                sortIndex = value;
                OnPropertyChanged("SortIndex");
            }
        }
        public string DisabledMessage
        {
            get { return disabledMessage; }
            set
            {
                disabledMessage = value;
                OnPropertyChanged("DisabledMessage");
            }
        }
        public bool IsCanModify
        {
            get { return isCanModify; }
            set
            {
                isCanModify = value;
                OnPropertyChanged("IsCanModify");
            }
        }
        public string ImageName
        {
            get { return imageName; }
            set
            {
                imageName = value;
                OnPropertyChanged("ImageName");
            }
        }
        /// <summary>
        /// These are plain lists, so adding or removing a product raises no change notice and a
        /// bound view does not update from it.
        /// </summary>
        public List<ProductItemView> Childs { get; private set; }
        public List<ProductItemView> Parents { get; private set; }
    }
}

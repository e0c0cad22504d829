/*
 * Model for one page of a file. The thumbnail path, selection and rotation degree notify bindings,
 * while the file path, page number and back color do not.
 */
using MvvmHelpers;
using Xamarin.Forms;

namespace Talnodex.Epsilon.Models
{
    public class PageModel : BaseDataObject
    {
        public string FilePath { get; set; }

        public int PageNumber { get; set; }

        public Color BackColor { get; set; }

        private string _thumbnailPath;

        public string ThumbnailPath
        {
            get { return _thumbnailPath; }
            // Unlike MenuItem, these setters notify on every assignment even when the value is
            // unchanged, so setting the same value again still refreshes bound views.
            set
            {
                _thumbnailPath = value;
                OnPropertyChanged(nameof(ThumbnailPath));
            }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        double _degree;

        public double Degree
        {
            get
            {
                return _degree;
            }

            set
            {
                _degree = value;
                OnPropertyChanged(nameof(Degree));
            }
        }
    }
}

using System;
using System.Threading.Tasks;

namespace Talnodex.Epsilon.Interfaces
{
    /// <summary>
    /// Each value is set explicitly, so reordering the members does not change the numbers that
    /// code passing them as ints relies on.
    /// </summary>
    public enum ToastNotificationType
    {
        /// <summary>
        /// Show info toast
        /// </summary>
        Info = 0,
        /// <summary>
        /// Show successfull toast
        /// </summary>
        Success = 1,
        /// <summary>
        /// Show error toast
        /// </summary>
        Error = 2,
        /// <summary>
        /// Show warning toast
        /// </summary>
        Warning = 3,

    }

    /// <summary>
    /// Cross platform toast notification API
    /// </summary>
    public interface IToastNotifier
    {
        /// <summary>
        /// Shows toast notification.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="description">Description.</param>
        /// <param name="duration">Toast Duration.</param>
        /// <param name="type">Type of the notification</param>
        Task<bool> Notify(ToastNotificationType type,
            string title,
            string description,
            TimeSpan duration, object context = null);
    }
}

/*
 * Plugin element that owns an item collection. It has callbacks for a clear and for a completed
 * insert, removal or replacement, a handler for a clicked item, and a selected index.
 */
namespace Lorvator.Data.Plugins
{
    public interface ILorvatorItemsElement : ILorvatorElement
    {
        ILorvatorItemCollection Items { get; }
        void OnClear();
        void OnInsertComplete(int index, object value);
        void OnRemoveComplete(int index, object value);
        void OnSetComplete(int index, object oldValue, object newValue);


        // receives the clicked item from the collection
        void ItemClicked(ILorvatorElement item);
        int SelectedIndex { get; set; }

    }
}

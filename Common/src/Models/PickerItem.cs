/*
 * A picker entry whose ToString returns Key, so the key is what gets displayed; the two-argument
 * constructor sets Order to 0.
 */
namespace Common.Models
{
    public class PickerItem
    {
        public int Order { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }

        public PickerItem(string k, string v)
            : this(0, k, v)
        { }

        public PickerItem(int o, string k, string v)
        {
            Order = o;
            Key = k;
            Value = v;
        }

        public override string ToString() => Key;
    }
}

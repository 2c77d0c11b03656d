// Stand-in for the job runtime: the variable values that a compiled job reads and writes.
using System.Globalization;
using FluentFTP;

namespace BrataVex.Shared.Runtime.Variants
{
    /// <summary>A job variable's value; every kind shows itself as text.</summary>
    public abstract class Variant
    {
        protected abstract Variant Copy();

        /// <summary>A new variant of the same kind and value, so a step's ref argument does not alias the stored variable.</summary>
        public static Variant CreateVariant(object value)
        {
            return value == null ? null : ((Variant)value).Copy();
        }

        public static explicit operator string(Variant variant)
        {
            return variant == null ? null : variant.ToString();
        }

        /// <summary>Joins the two values as text.</summary>
        public static Variant operator +(Variant left, Variant right)
        {
            return new TextVariant((string)left + (string)right);
        }
    }

    public class TextVariant : Variant
    {
        private readonly string _Text;

        public TextVariant() : this(string.Empty) { }

        public TextVariant(string text)
        {
            _Text = text ?? string.Empty;
        }

        public static implicit operator TextVariant(string text)
        {
            return new TextVariant(text);
        }

        protected override Variant Copy()
        {
            return new TextVariant(_Text);
        }

        public override string ToString()
        {
            return _Text;
        }
    }

    public class NumericVariant : Variant
    {
        public readonly decimal Value;

        public NumericVariant() : this(0m) { }

        public NumericVariant(decimal value)
        {
            Value = value;
        }

        public static implicit operator NumericVariant(decimal value)
        {
            return new NumericVariant(value);
        }

        protected override Variant Copy()
        {
            return new NumericVariant(Value);
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Holds an FTP connection; a copy holds the same connection.</summary>
    public class FtpConnectionVariant : Variant
    {
        public readonly FtpClient Client;

        public FtpConnectionVariant() { }

        public FtpConnectionVariant(FtpClient client)
        {
            Client = client;
        }

        protected override Variant Copy()
        {
            return new FtpConnectionVariant(Client);
        }

        public override string ToString()
        {
            return Client == null ? string.Empty : Client.Host;
        }
    }

    /// <summary>A folder's path.</summary>
    public class FolderVariant : Variant
    {
        private readonly string _Path;

        public FolderVariant() : this(string.Empty) { }

        public FolderVariant(string path)
        {
            _Path = path;
        }

        protected override Variant Copy()
        {
            return new FolderVariant(_Path);
        }

        public override string ToString()
        {
            return _Path;
        }
    }
}

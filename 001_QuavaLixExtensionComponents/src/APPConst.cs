namespace QuavaLix.ExtensionComponents
{
    /// <summary>
    /// The socket address that the ERP page connects to, and the keys of its messages.
    /// </summary>
    public static class APPConst
    {
        public const string _socketUrl = "ws://127.0.0.1:8181";

        public const string _role = "role";

        public const string _formCode = "formCode";

        public const string values = "values";
    }
}

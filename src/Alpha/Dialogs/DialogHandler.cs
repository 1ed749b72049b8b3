    /// <summary>
    /// Delegate for handlers that take a DialogArgs value and return nothing.
    /// </summary>
    public delegate void DialogHandler(DialogArgs e);

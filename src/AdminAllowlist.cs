/*
 * Checks an account id against a fixed in-code list, ignoring case, and rejects empty ids before
 * any comparison.
 */
using Unity.Collections;

public static class AdminAllowlist
{
    static readonly string[] AuthorizedAccounts =
    {
        "sample_admin"
    };

    public static bool IsAuthorized(
        FixedString64Bytes accountId)
    {
        if (accountId.IsEmpty)
            return false;

        // Converted to a managed string for OrdinalIgnoreCase comparison, so "Sample_Admin"
        // matches "sample_admin".
        string account = accountId.ToString();

        foreach (string authorized in AuthorizedAccounts)
        {
            if (string.Equals(
                    authorized,
                    account,
                    System.StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }
}

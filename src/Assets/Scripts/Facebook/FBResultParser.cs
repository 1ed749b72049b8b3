using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Reads a Facebook SDK result: whether it succeeded, and the error when it did not.
/// </summary>
public class FBResultParser
{
    // Graph API error code of an expired or invalidated access token
    private const int ACCESS_TOKEN_ERROR_CODE = 190;

    public bool Success;
    public string ErrorMessage;
    public FBErrorKind ErrorKind;

    /// <summary>
    /// A null result is fatal. Any non-empty Error is a failure, classed as token expiry or fatal
    /// by its Graph error code.
    /// </summary>
    public FBResultParser(IResult result)
    {
        if (result == null)
        {
            ErrorMessage = "Facebook: no result";
            ErrorKind = FBErrorKind.Fatal;
            return;
        }

        Success = string.IsNullOrEmpty(result.Error);
        if (Success)
        {
            ErrorKind = FBErrorKind.None;
            return;
        }

        ErrorMessage = result.Error;
        ErrorKind = ErrorCode(result) == ACCESS_TOKEN_ERROR_CODE ? FBErrorKind.AccessTokenExpiration : FBErrorKind.Fatal;
    }

    /// <summary>
    /// Reads error.code from the result dictionary. Any missing level gives 0, which never matches
    /// the token code.
    /// </summary>
    private static int ErrorCode(IResult result)
    {
        object error;
        object code;
        if (result.ResultDictionary != null && result.ResultDictionary.TryGetValue("error", out error)
            && error is IDictionary<string, object> && ((IDictionary<string, object>)error).TryGetValue("code", out code))
        {
            return Convert.ToInt32(code);
        }

        return 0;
    }
}

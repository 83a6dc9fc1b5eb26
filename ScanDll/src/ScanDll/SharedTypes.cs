/*
 * Defines two public enums: possible scan outcomes and kinds of signature match.
 */
namespace ScanDll
{
    public enum eScanResult
    {
        None,
        NotPe,
        Protected,
        SafeDigitallySigned,
        SignatureSuccess,
        InValidFile,
        HighSpeed,
    }
    public enum eSignatureType
    {
        None,
        Signature,
        Md5
    }
}

namespace Leaderboards
{
    /// <summary>
    /// Game Center's identity verification: the signature that proves the player to a server.
    /// </summary>
    public interface IGameCenter
    {
        delegate void IdentityVerificationSignatureGeneratedCallbackIos(bool success, string publicKeyUrl, string signatureBase64, string saltBase64, ulong timestamp);

        event IdentityVerificationSignatureGeneratedCallbackIos IdentityVerificationSignatureGeneratedIos;

        /// <summary>
        /// The result arrives through IdentityVerificationSignatureGeneratedIos.
        /// </summary>
        void GenerateIdentityVerificationSignature();
    }
}

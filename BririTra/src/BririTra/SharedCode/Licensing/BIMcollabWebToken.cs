/*
 * Wraps a JSON web token, letting the base class parse the encoded string, then copies four claims
 * (ID, email, zoom license type and "exp" expiry) into private fields during construction. Init
 * fills those fields and sets IsValid only when HasRequiredClaims accepts all four claims. If it
 * does not, the fields stay null or zero and IsValid stays false. Expiry is exposed as raw Unix
 * seconds, as a local DateTime, and as IsExpired, which compares it with the current UTC clock.
 * ToHtml renders the stored values as a small HTML fragment.
 */
using System;
using System.Linq;
using System.Security.Claims;

using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using System.Runtime.CompilerServices;

namespace BririTra.SharedCode.Licensing
{
    public partial class BIMcollabWebToken : JsonWebToken
    {
        private string _bimcollabId;
        private string _bimcollabEmail;
        private string _zoomLicense;
        private int _expiryUnixStampInSeconds;

        /// <summary>
        /// The base constructor runs first, so Claims is already populated from the parsed payload
        /// when Init reads it.
        /// </summary>
        public BIMcollabWebToken( string jwtEncodedString ) : base( jwtEncodedString )
        {
            Init( this );
        }

        public string BIMcollabID
        {
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {
                return _bimcollabId;
            }
        }

        public string BIMcollabEmail
        {
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {
                return _bimcollabEmail;
            }
        }

        public string BIMcollabZoomLicense
        {
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {
                return _zoomLicense;
            }
        }

        public int ExpiryUnixTimeStampInSeconds
        {
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {
                return _expiryUnixStampInSeconds;
            }
        }
        
        public DateTime ExpiryDateTime
        {
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {
                // Builds the time from the Unix epoch in UTC. For example, an expiry of 86400
                // gives one day past the epoch, and that UTC value is then converted to the
                // machine's local time zone.
                DateTime expiryDateTime = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );

                expiryDateTime = expiryDateTime.AddSeconds( ExpiryUnixTimeStampInSeconds );

                expiryDateTime = expiryDateTime.ToLocalTime();
                return expiryDateTime;
            }
        }

        /// <summary>
        /// Only Init sets this to true, after every required claim has passed the checks.
        /// </summary>
        private bool _isValid = false;
        public bool IsValid
        {
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {
                return _isValid;
            }
            [MethodImpl( MethodImplOptions.NoInlining )]
            private set
            {
                _isValid = value;
            }
        }

        public bool IsExpired
        { 
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {                    
                // Computes the current time as whole seconds since the epoch and truncates it to
                // int. The token counts as expired at the exact second its stamp is reached. An
                // invalid token keeps a stamp of 0, so it always reports expired.
                int secondsUnixBeforeTokenExpired = (int)(DateTime.UtcNow - new DateTime(1970,1,1)).TotalSeconds;
                bool isExpired = _expiryUnixStampInSeconds <= secondsUnixBeforeTokenExpired;
                return isExpired;
            }
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        private void Init( BIMcollabWebToken decodedToken )
        {
            Claim bimcollabEmailClaim = null;
            Claim bimcollabIdClaim = null;
            Claim expiryClaim = null;
            Claim zoomLicenseClaim = null;
            int tokenExpiry = 0;

            bimcollabIdClaim = decodedToken.Claims.FirstOrDefault( x => x.Type == Constants.BIMcollabJwtTokenClaims.ID );
            bimcollabEmailClaim = decodedToken.Claims.FirstOrDefault( x => x.Type == Constants.BIMcollabJwtTokenClaims.EMAIL );
            // "exp" is the registered JWT claim that holds the expiry time in seconds since the
            // Unix epoch.
            expiryClaim = decodedToken.Claims.FirstOrDefault( x => x.Type == "exp" );
            zoomLicenseClaim = decodedToken.Claims.FirstOrDefault( x => x.Type == "zoom_license_type" );

            // Returning early leaves every field at its default and IsValid false, while the token
            // object itself is still constructed.
            if ( !HasRequiredClaims( bimcollabEmailClaim, bimcollabIdClaim, expiryClaim, zoomLicenseClaim ) )
            {
                return;
            }

            _bimcollabId = (bimcollabIdClaim != null ? bimcollabIdClaim.Value.ToString() : null );
            _bimcollabEmail = ( bimcollabEmailClaim != null ? bimcollabEmailClaim.Value.ToString() : null );
            _zoomLicense = ( zoomLicenseClaim != null ? zoomLicenseClaim.Value.ToString() : null );

            var expiryStringValue = expiryClaim != null ? expiryClaim.Value.ToString() : null;
            // HasRequiredClaims has already confirmed that this value parses as Int32. An "exp"
            // above Int32.MaxValue therefore makes the token invalid instead of overflowing here.
            Int32.TryParse( expiryStringValue, out tokenExpiry );
            _expiryUnixStampInSeconds = tokenExpiry;
            
            IsValid = true;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        private bool HasRequiredClaims( Claim bimcollabEmailClaim, Claim bimcollabIdClaim, Claim expiryClaim, Claim zoomLicenseClaim )
        {
            // The claims are checked in order and the first failure ends the chain. The expiry
            // parse check is reached only when all four claims are present and non-empty.
            bool hasRequiredClaims = true;

            if ( bimcollabEmailClaim == null || bimcollabEmailClaim.Value.IsNullOrEmpty() )
            {
                hasRequiredClaims = false;
            }
            else if ( bimcollabIdClaim == null || bimcollabIdClaim.Value.IsNullOrEmpty() )
            {
                hasRequiredClaims = false;
            }
            else if ( expiryClaim == null || expiryClaim.Value.IsNullOrEmpty() )
            {
                hasRequiredClaims = false;
            }
            else if ( zoomLicenseClaim == null || zoomLicenseClaim.Value.IsNullOrEmpty() )
            {
                hasRequiredClaims = false;
            }
            else if (!Int32.TryParse( expiryClaim.Value.ToString(), out _ ) )
            {
                hasRequiredClaims = false;
            }

            return hasRequiredClaims;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public string ToHtml()
        {
            // Values are inserted as they are. The expiry is shown in local time and formatted
            // with the current culture's default DateTime format.
            string output = string.Empty
                    + "<div>"
                    + $"<p>BIMcollab ID: {BIMcollabID}</p>"
                    + $"<p>Email: {BIMcollabEmail}</p>"
                    + $"<p>Expires: {ExpiryDateTime.ToString()}</p>"
                    + $"<p>ZOOM license: {_zoomLicense}</p>";

            return output;
        }
    }
}

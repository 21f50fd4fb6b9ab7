using Microsoft.IdentityModel.Tokens;
using System;
using System.Configuration;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

namespace MelnoLio.Repository.Jwt
{
    /// <summary>
    /// Issues and checks the signed tokens (HMAC-SHA256) that the web API takes as Bearer
    /// credentials. The key is the appSettings value JwtSecret: base64 of at least 32 bytes, or
    /// else plain text of at least 32 bytes.
    /// </summary>
    public static class JwtManager
    {
        /// <summary>
        /// A token naming the user that expires the given number of minutes from now.
        /// </summary>
        public static string GenerateToken(string userName, int minutes)
        {
            var now = DateTime.UtcNow;
            var handler = new JwtSecurityTokenHandler();
            var token = handler.CreateToken(new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, userName) }),
                IssuedAt = now,
                NotBefore = now,
                Expires = now.AddMinutes(minutes),
                SigningCredentials = new SigningCredentials(GetKey(), SecurityAlgorithms.HmacSha256Signature)
            });
            return handler.WriteToken(token);
        }

        /// <summary>
        /// The user the token names, or null when the token is malformed, not signed with the
        /// key, or expired.
        /// </summary>
        public static ClaimsPrincipal GetPrincipal(string token)
        {
            var parameters = new TokenValidationParameters
            {
                IssuerSigningKey = GetKey(),
                ValidateIssuer = false,
                ValidateAudience = false,
                RequireExpirationTime = true,
                ClockSkew = TimeSpan.Zero
            };
            try
            {
                SecurityToken validated;
                return new JwtSecurityTokenHandler().ValidateToken(token, parameters, out validated);
            }
            catch (Exception ex) when (ex is SecurityTokenException || ex is ArgumentException)
            {
                return null;
            }
        }

        private static SymmetricSecurityKey GetKey()
        {
            string secret = ConfigurationManager.AppSettings["JwtSecret"];
            if (string.IsNullOrEmpty(secret))
                throw new ConfigurationErrorsException("The appSettings key JwtSecret is missing: set it to a secret of at least 32 bytes, plain or base64.");
            byte[] key = null;
            try
            {
                key = Convert.FromBase64String(secret);
            }
            catch (FormatException)
            {
            }
            if (key == null || key.Length < 32)
                key = Encoding.UTF8.GetBytes(secret);
            if (key.Length < 32)
                throw new ConfigurationErrorsException("The appSettings key JwtSecret is shorter than 32 bytes.");
            return new SymmetricSecurityKey(key);
        }
    }
}

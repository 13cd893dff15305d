/*
 * Talks to the license web service through a DallaNo.PrivivexLicenseServiceClient that is built
 * fresh for each call, using HTTPS transport security. Before building it, the process-wide
 * default web proxy and its credentials are set from Controller settings. Activation fills null
 * fields of the outgoing license with empty strings, passes each field through HexConverter and
 * checks that the result is complete. It then sends six of the values and decodes the reply's
 * status, license and tokens back through HexConverter. Outcomes are reported by writing
 * Controller.LICENSE_STATUS_CODE and, for two known errors, Controller.STATUS_MESSAGE, so callers
 * read those static values after each call.
 */
namespace BririTra
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.ServiceModel;

    /// <summary>
    /// Class of controller service call.
    /// </summary>

    public class ControllerServiceCall
    {
        /// <summary>
        /// Builds a new client on each call. Any exception while setting up the address, binding or
        /// proxy yields null instead of propagating, so every caller has to handle a null client.
        /// </summary>
        private DallaNo.PrivivexLicenseServiceClient CreateServiceClient()
        {
            DallaNo.PrivivexLicenseServiceClient client = null;
            // Transport security requires Controller.ServiceLicenseWebAddress to be an https
            // address.
            BasicHttpSecurityMode securityMode = BasicHttpSecurityMode.Transport;
            BasicHttpBinding binding = null;
            WebProxy proxy = null;
            try
            {
                EndpointAddress address = new EndpointAddress(Controller.ServiceLicenseWebAddress);
                // A fresh binding per client, with no timeouts or message size limits changed from
                // the BasicHttpBinding defaults; its UseDefaultWebProxy keeps its default of true,
                // which is how the proxy chosen below reaches the service calls.
                binding = new BasicHttpBinding(securityMode);
                if (Controller.USE_PROXY)
                {
                    proxy = new WebProxy(Controller.PROXY_SERVER, Controller.PROXY_PORT);
                    // Setting WebRequest.DefaultWebProxy changes the proxy for every WebRequest in
                    // the process, not only this client, and the setting persists after the method
                    // returns.
                    WebRequest.DefaultWebProxy = proxy;
                }
                else
                {
                    // Without a configured proxy the system proxy settings are used, replacing any
                    // proxy that an earlier call installed.
                    WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                }
                if (Controller.USE_CREDENTIALS)
                {
                    // Credentials are applied to whichever proxy was just installed, so this block
                    // must stay after the proxy choice above.
                    WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(Controller.PROXY_USER_NAME, Controller.PROXY_PASSWORD);
                }
                else
                {
                    // DefaultNetworkCredentials are the credentials of the current security
                    // context of the process.
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                }
                client = new DallaNo.PrivivexLicenseServiceClient(binding, address);
            }
            catch (Exception)
            {
                client = null;
            }
            return client;
        }

        /// <summary>
        /// Tests the connection.
        /// </summary>
        /// <returns>Test Result</returns>

        public int TestConnection()
        {
            // Discards the client that the ref overload creates; callers that need it for further
            // calls use the overload directly.
            DallaNo.PrivivexLicenseServiceClient client = null;
            return TestConnection(ref client);
        }

        /// <summary>
        /// Tests the connection.
        /// </summary>
        /// <param name="client">client</param>
        /// <returns>Test Result</returns>

        public int TestConnection(ref DallaNo.PrivivexLicenseServiceClient client)
        {
            int iReturn = 0;
            try
            {
                // The created client is written to the caller's ref argument before the test call,
                // so the caller gets it back whether or not the call succeeds. If creation
                // returned null, the next line throws NullReferenceException, which the general
                // catch maps to 1.
                client = CreateServiceClient();       
                // Return codes are 0 when HelloServer completes, 1 for an unreachable endpoint or
                // any non-communication error, and 2 for other communication failures.
                client.HelloServer("Hello");
            }
            catch (EndpointNotFoundException)
            {
                // EndpointNotFoundException derives from CommunicationException, so this catch
                // must come before the next one for an unreachable endpoint to report 1 rather
                // than 2.
                iReturn = 1;
            }
            catch (CommunicationException)
            {
                iReturn = 2;
            }
            catch (Exception)
            {
                iReturn = 1;
            }
            return iReturn;
        }

        /// <summary>
        /// Activates the license on machine level.
        /// </summary>
        /// <param name="license_DataToSend">license_DataToSend</param>
        /// <returns>License</returns>

        public ModelLicenseOnServer ActivateLicenseOnMachineLevel(ModelLicenseOnServer license_DataToSend)
        {
            // Stays null on every failure path except one: a successful status whose license fails
            // to decode, where DecodeLicense has already assigned a fresh, incomplete object with
            // Tokens left null.
            ModelLicenseOnServer license_ReceivedData = null;
            // license_DataToSend must not be null, since its LicenseKey is read here. A null or
            // empty key sets status -1 without contacting the service.
            if (!String.IsNullOrEmpty(license_DataToSend.LicenseKey))
            {
                DallaNo.PrivivexLicenseServiceClient client = CreateServiceClient();
                if (client != null)
                {
                    // Replaces null fields with empty strings in the caller's own instance.
                    // Because the argument is already non-null here, the ref never swaps in a new
                    // object.
                    SetLicenseInfoEmptyData(ref license_DataToSend);
                    ModelLicenseOnServer license_Token;
                    // On encoding failure LICENSE_STATUS_CODE is left unchanged and null is
                    // returned. Encoding fails when the encoded LicenseKey is empty or another
                    // checked field comes back null.
                    if (EncodeLicense(license_DataToSend, out license_Token))
                    {
                        DallaNo.PrivivexLicenseService_Return response = null;
                        // Request license
                        try
                        {
                            // Only six of the encoded values go to the service; the rest were
                            // encoded solely for the completeness check in EncodeLicense.
                            response = client.ActivateLicenseOnMachineLevelMultilanguage(license_Token.LicenseKey,
                                                                                         license_Token.MachineName,
                                                                                         license_Token.ClientCurrentDate,
                                                                                         license_Token.CurrentToken,
                                                                                         license_Token.CurrentVersion,
                                                                                         license_Token.CurrentLanguageCode);
                        }
                        catch (System.ServiceModel.Security.MessageSecurityException)
                        {
                            // Catches run from derived to base types: the security, endpoint and
                            // faulted exceptions derive from CommunicationException, which derives
                            // from Exception, and C# rejects a base-type catch placed before a
                            // derived one. Security failures give 48 and every other failure gives
                            // 49. In each case response stays null, so the parsing below is
                            // skipped.
                            Controller.LICENSE_STATUS_CODE = 48;
                        }
                        catch (System.ServiceModel.EndpointNotFoundException)
                        {
                            Controller.LICENSE_STATUS_CODE = 49;
                        }
                        catch (System.ServiceModel.Security.SecurityNegotiationException)
                        {
                            Controller.LICENSE_STATUS_CODE = 48;
                        }
                        catch (System.ServiceModel.CommunicationObjectFaultedException)
                        {
                            Controller.LICENSE_STATUS_CODE = 49;
                        }
                        catch (System.ServiceModel.CommunicationException)
                        {
                            Controller.LICENSE_STATUS_CODE = 49;
                        }
                        catch (System.Exception)
                        {
                            Controller.LICENSE_STATUS_CODE = 49;
                        }
                        // A null response means one of the catches above has already set the
                        // status code.
                        if (response != null)
                        {
                            // The status ID arrives in the same encoded form as the other fields,
                            // so it is decoded before parsing; ID_OK and the error IDs are
                            // compared as plain integers.
                            string statusID_Value = DecodeValue(response.StatusInfo.ID);
                            bool operationsSuccess = false;
                            int iStatusID = int.MaxValue;
                            // TryParse writes 0 to iStatusID when the decoded text is not a
                            // number, so the int.MaxValue initializer does not survive a failed
                            // parse. For example, a decoded "7" gives 7, while "abc" gives 0, and
                            // that value is then compared against ID_OK.
                            int.TryParse(statusID_Value, out iStatusID);
                            if (iStatusID == response.StatusInfo.ID_OK)
                            {
                                // A successful status whose license fails the completeness check
                                // leaves LICENSE_STATUS_CODE as it was and skips the tokens.
                                operationsSuccess = DecodeLicense(response.LicenseInfo, out license_ReceivedData);
                                if (operationsSuccess)
                                {
                                    // Tokens are attached only after the license decodes.
                                    // DecodeTokens returns an empty list rather than null when the
                                    // collection is missing.
                                    license_ReceivedData.Tokens = DecodeTokens(response.TokenCollection);
                                    // Status 1 is set only here, after both the status check and
                                    // the license decode succeed.
                                    Controller.LICENSE_STATUS_CODE = 1;
                                }
                            }
                            else
                            {
                                bool unhandledStatus = true;
                                // The error branch decodes the same StatusInfo.ID again and
                                // matches it against the two known error IDs.
                                string errorDescription_Value = DecodeValue(response.StatusInfo.ID);
                                int iErrorDescription_Value;
                                if (int.TryParse(errorDescription_Value, out iErrorDescription_Value))
                                {
                                    if (iErrorDescription_Value == response.StatusInfo.ID_ERR_INVALID_LICENSE_KEY)
                                    {
                                        unhandledStatus = false;
                                        Controller.LICENSE_STATUS_CODE = 4;
                                        Controller.STATUS_MESSAGE = Controller.GetText("#val_invalidLicenseKey#");
                                    }
                                    else if (iErrorDescription_Value == response.StatusInfo.ID_ERR_ALL_LICENSES_IN_USE)
                                    {
                                        unhandledStatus = false;
                                        Controller.LICENSE_STATUS_CODE = 3;
                                        // Only these two recognized errors set STATUS_MESSAGE;
                                        // every other path leaves any earlier message in place.
                                        Controller.STATUS_MESSAGE = Controller.GetText("#val_allLicenseTokensAreInUse#", Environment.NewLine, FrmMessage.GetPublicText(77) + ":");
                                    }
                                }
                                // Any other status, or one that does not parse as an integer,
                                // falls back to -1.
                                if (unhandledStatus)
                                    Controller.LICENSE_STATUS_CODE = -1;
                            }
                        }
                    }
                }
                else
                {
                    // No client could be built, so the status is 49, the same code used for
                    // connection failures above.
                    Controller.LICENSE_STATUS_CODE = 49;
                }
            }
            else
            {
                Controller.LICENSE_STATUS_CODE = -1;
            }
            return license_ReceivedData;
        }

        /// <summary>
        /// Null becomes an empty string before conversion, so every encoded field is derived from a
        /// string value.
        /// </summary>
        private string EncodeValue(string v)
        {
            if (v == null)
                v = "";
            return HexConverter.toHexadecimal(v);
        }

        private bool EncodeLicense(ModelLicenseOnServer Data_ToSend, out ModelLicenseOnServer Data_Sent)
        {
            // Data_Sent is assigned before the null check, so callers always receive a non-null
            // object even when false is returned.
            Data_Sent = new ModelLicenseOnServer();
            if (Data_ToSend != null)
            {
                // Each field is mapped one to one into a new object. UserEmail and Tokens are not
                // copied, so they stay null in the encoded copy.
                Data_Sent.LicenseKey = EncodeValue(Data_ToSend.LicenseKey);
                Data_Sent.MachineName = EncodeValue(Data_ToSend.MachineName);
                Data_Sent.ActivationStartDate = EncodeValue(Data_ToSend.ActivationStartDate);
                Data_Sent.ActivationEndDate = EncodeValue(Data_ToSend.ActivationEndDate);
                Data_Sent.LastActivationDate = EncodeValue(Data_ToSend.LastActivationDate);
                Data_Sent.BRAVERIAManagerVersion = EncodeValue(Data_ToSend.BRAVERIAManagerVersion);
                Data_Sent.SupportedPlatforms = EncodeValue(Data_ToSend.SupportedPlatforms);
                Data_Sent.LicenseType = EncodeValue(Data_ToSend.LicenseType);
                Data_Sent.IsActive = EncodeValue(Data_ToSend.IsActive);
                Data_Sent.CustomField01 = EncodeValue(Data_ToSend.CustomField01);
                Data_Sent.CustomField02 = EncodeValue(Data_ToSend.CustomField02);
                Data_Sent.CustomField03 = EncodeValue(Data_ToSend.CustomField03);
                Data_Sent.CustomField04 = EncodeValue(Data_ToSend.CustomField04);
                Data_Sent.CustomField05 = EncodeValue(Data_ToSend.CustomField05);
                Data_Sent.CustomField06 = EncodeValue(Data_ToSend.CustomField06);
                Data_Sent.CustomField07 = EncodeValue(Data_ToSend.CustomField07);
                Data_Sent.CustomField08 = EncodeValue(Data_ToSend.CustomField08);
                Data_Sent.CustomField09 = EncodeValue(Data_ToSend.CustomField09);
                Data_Sent.CustomField10 = EncodeValue(Data_ToSend.CustomField10);
                Data_Sent.CurrentToken = EncodeValue(Data_ToSend.CurrentToken);
                Data_Sent.CurrentVersion = EncodeValue(Data_ToSend.CurrentVersion);
                Data_Sent.CurrentLanguageCode = EncodeValue(Data_ToSend.CurrentLanguageCode);
                Data_Sent.ClientCurrentDate = EncodeValue(Data_ToSend.ClientCurrentDate);
                // Completeness is judged on the encoded values, so an empty LicenseKey fails here.
                // CurrentLanguageCode is encoded but never checked.
                return IsLicenseComplete(Data_Sent);
            }
            return false;
        }

        private string DecodeValue(string v)
        {
            // Null and empty both become an empty string, so a missing field in the response
            // decodes the same way as an empty one.
            if (String.IsNullOrEmpty(v))
                v = "";
            return HexConverter.fromHexadecimal(v);
        }

        private bool DecodeLicense(DallaNo.PrivivexLicenseService_LicenseInfo License_ReceivedData, out ModelLicenseOnServer license)
        {
            // As in EncodeLicense, the out value is a new object even when false is returned.
            license = new ModelLicenseOnServer();
            if (License_ReceivedData != null)
            {
                license.LicenseKey = DecodeValue(License_ReceivedData.LicenseKey);
                license.SupportedPlatforms = DecodeValue(License_ReceivedData.SupportedPlatforms);
                license.MachineName = DecodeValue(License_ReceivedData.MachineName);
                // The response's ContactEmail is stored as UserEmail.
                license.UserEmail = DecodeValue(License_ReceivedData.ContactEmail);
                license.LastActivationDate = DecodeValue(License_ReceivedData.LastActivationDate);
                license.CustomField09 = DecodeValue(License_ReceivedData.CustomField09);
                // ClientCurrentDate, CurrentToken and CurrentVersion are set to empty strings
                // rather than decoded, which lets IsLicenseComplete's non-null checks pass for
                // them.
                license.ClientCurrentDate = "";
                license.CustomField10 = DecodeValue(License_ReceivedData.CustomField10);
                license.CustomField04 = DecodeValue(License_ReceivedData.CustomField04);
                license.CustomField03 = DecodeValue(License_ReceivedData.CustomField03);
                license.IsActive = DecodeValue(License_ReceivedData.IsActive);
                license.CustomField05 = DecodeValue(License_ReceivedData.CustomField05);
                license.CustomField01 = DecodeValue(License_ReceivedData.CustomField01);
                license.CustomField07 = DecodeValue(License_ReceivedData.CustomField07);
                license.CurrentToken = "";
                license.CustomField08 = DecodeValue(License_ReceivedData.CustomField08);
                license.CurrentVersion = "";
                license.LicenseType = DecodeValue(License_ReceivedData.LicenseType);
                license.BRAVERIAManagerVersion = DecodeValue(License_ReceivedData.BRAVERIAManagerVersion);
                license.ActivationStartDate = DecodeValue(License_ReceivedData.ActivationStartDate);
                license.ActivationEndDate = DecodeValue(License_ReceivedData.ActivationEndDate);
                license.CustomField02 = DecodeValue(License_ReceivedData.CustomField02);
                license.CustomField06 = DecodeValue(License_ReceivedData.CustomField06);
                // CurrentLanguageCode is left null here; IsLicenseComplete does not check it, so
                // decoding can still succeed.
                return IsLicenseComplete(license);
            }
            return false;
        }

        private List<ModelLicenseOnServer_Token> DecodeTokens(DallaNo.PrivivexLicenseService_TokenCollection Token_ReceivedData)
        {
            ModelLicenseOnServer_Token license_Token = default(ModelLicenseOnServer_Token);
            List<ModelLicenseOnServer_Token> result = new List<ModelLicenseOnServer_Token>();
            if (Token_ReceivedData != null)
            {
                foreach (DallaNo.PrivivexLicenseService_TokenInfo license_Token_sent in Token_ReceivedData)
                {
                    // A new instance per item keeps each list entry separate, even though the
                    // variable is declared outside the loop.
                    license_Token = new ModelLicenseOnServer_Token();
                    license_Token.Token = DecodeValue(license_Token_sent.Token);
                    license_Token.Version = DecodeValue(license_Token_sent.Version);
                    license_Token.LanguageCode = DecodeValue(license_Token_sent.LanguageCode);
                    // The service's EndDate is kept as decoded text in ActivationEndDateTicks; it
                    // is not parsed into a date here.
                    license_Token.ActivationEndDateTicks = DecodeValue(license_Token_sent.EndDate);
                    // An entry is kept only when Token, Version and the end date are all non-empty
                    // after decoding; LanguageCode may be empty.
                    if (!String.IsNullOrEmpty(license_Token.Token))
                    {
                        if (!String.IsNullOrEmpty(license_Token.Version))
                        {
                            if (!String.IsNullOrEmpty(license_Token.ActivationEndDateTicks))
                                result.Add(license_Token);
                        }
                    }
                }
            }
            // The list keeps the order of the received collection, minus any skipped entries.
            return result;
        }

        /// <summary>
        /// Returns true only when LicenseKey is non-empty and each of the other fields tested below
        /// is non-null, so empty strings pass every check except LicenseKey. UserEmail,
        /// CurrentLanguageCode and Tokens are not checked.
        /// </summary>
        private bool IsLicenseComplete(ModelLicenseOnServer license)
        {
            if (license != null)
            {
                if (!String.IsNullOrEmpty(license.LicenseKey))
                {
                    if (license.MachineName != null)
                    {
                        if (license.ActivationStartDate != null)
                        {
                            if (license.ActivationEndDate != null)
                            {
                                if (license.LastActivationDate != null)
                                {
                                    if (license.BRAVERIAManagerVersion != null)
                                    {
                                        if (license.SupportedPlatforms != null)
                                        {
                                            if (license.LicenseType != null)
                                            {
                                                if (license.IsActive != null)
                                                {
                                                    if (license.CustomField01 != null)
                                                    {
                                                        if (license.CustomField02 != null)
                                                        {
                                                            if (license.CustomField03 != null)
                                                            {
                                                                if (license.CustomField04 != null)
                                                                {
                                                                    if (license.CustomField05 != null)
                                                                    {
                                                                        if (license.CustomField06 != null)
                                                                        {
                                                                            if (license.CustomField07 != null)
                                                                            {
                                                                                if (license.CustomField08 != null)
                                                                                {
                                                                                    if (license.CustomField09 != null)
                                                                                    {
                                                                                        if (license.CustomField10 != null)
                                                                                        {
                                                                                            if (license.ClientCurrentDate != null)
                                                                                            {
                                                                                                if (license.CurrentToken != null)
                                                                                                {
                                                                                                    if (license.CurrentVersion != null)
                                                                                                    {
                                                                                                        return true;
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the license information empty data.
        /// </summary>
        /// <param name="license">license</param>

        public void SetLicenseInfoEmptyData(ref ModelLicenseOnServer license)
        {
            // A null argument is replaced by a new object, which reaches the caller through the
            // ref parameter.
            if (license == null)
                license = new ModelLicenseOnServer();
            // The fields can be passed by ref because they are public fields; turning them into
            // properties in ModelLicenseOnServer would stop these calls compiling. UserEmail and
            // Tokens are left untouched.
            SetEmptyIfNull(ref license.LicenseKey);
            SetEmptyIfNull(ref license.MachineName);
            SetEmptyIfNull(ref license.ActivationStartDate);
            SetEmptyIfNull(ref license.ActivationEndDate);
            SetEmptyIfNull(ref license.LastActivationDate);
            SetEmptyIfNull(ref license.BRAVERIAManagerVersion);
            SetEmptyIfNull(ref license.SupportedPlatforms);
            SetEmptyIfNull(ref license.LicenseType);
            SetEmptyIfNull(ref license.IsActive);
            SetEmptyIfNull(ref license.CustomField01);
            SetEmptyIfNull(ref license.CustomField02);
            SetEmptyIfNull(ref license.CustomField03);
            SetEmptyIfNull(ref license.CustomField04);
            SetEmptyIfNull(ref license.CustomField05);
            SetEmptyIfNull(ref license.CustomField06);
            SetEmptyIfNull(ref license.CustomField07);
            SetEmptyIfNull(ref license.CustomField08);
            SetEmptyIfNull(ref license.CustomField09);
            SetEmptyIfNull(ref license.CustomField10);
            SetEmptyIfNull(ref license.CurrentToken);
            SetEmptyIfNull(ref license.CurrentVersion);
            SetEmptyIfNull(ref license.CurrentLanguageCode);
            SetEmptyIfNull(ref license.ClientCurrentDate);
        }

        /// <summary>
        /// Only null is replaced; an existing empty or non-empty value is kept.
        /// </summary>
        private void SetEmptyIfNull(ref string v)
        {
            if (v == null)
                v = "";
        }
    }
}

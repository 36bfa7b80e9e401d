namespace Brarivik.ServiceTool {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brarivik.ServiceTool.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Id0NotPossibleForLastSegment => ResourceManager.GetString(nameof(Id0NotPossibleForLastSegment), resourceCulture);
        public static string Id224To255NotPossibleForFirstSegment => ResourceManager.GetString(nameof(Id224To255NotPossibleForFirstSegment), resourceCulture);
        public static string Id255NotPossibleForLastSegment => ResourceManager.GetString(nameof(Id255NotPossibleForLastSegment), resourceCulture);
        public static string IdAbort => ResourceManager.GetString(nameof(IdAbort), resourceCulture);
        public static string IdActions => ResourceManager.GetString(nameof(IdActions), resourceCulture);
        public static string IdActionsToolTip => ResourceManager.GetString(nameof(IdActionsToolTip), resourceCulture);
        public static string IdAdapter => ResourceManager.GetString(nameof(IdAdapter), resourceCulture);
        public static string IdAllOtherDeviceParametersAndAPossiblyRunningProgramWillBePreserved => ResourceManager.GetString(nameof(IdAllOtherDeviceParametersAndAPossiblyRunningProgramWillBePreserved), resourceCulture);
        public static string IdAlreadyExists => ResourceManager.GetString(nameof(IdAlreadyExists), resourceCulture);
        public static string IdAPossiblyRunningProgramWillBeRemoved => ResourceManager.GetString(nameof(IdAPossiblyRunningProgramWillBeRemoved), resourceCulture);
        public static string IdApplicationName => ResourceManager.GetString(nameof(IdApplicationName), resourceCulture);
        public static string IdApplicationVersion => ResourceManager.GetString(nameof(IdApplicationVersion), resourceCulture);
        public static string IdAreTheListedDevicesInTheCorrectSubnet => ResourceManager.GetString(nameof(IdAreTheListedDevicesInTheCorrectSubnet), resourceCulture);
        public static string IdArgee => ResourceManager.GetString(nameof(IdArgee), resourceCulture);
        public static string IdArgeeOperations => ResourceManager.GetString(nameof(IdArgeeOperations), resourceCulture);
        public static string IdArgeeRunningMarker => ResourceManager.GetString(nameof(IdArgeeRunningMarker), resourceCulture);
        public static string IdArgeeVersion => ResourceManager.GetString(nameof(IdArgeeVersion), resourceCulture);
        public static string IdAttentionThisIsASafetyDeviceYouAreTryingToMakeSomeChangesInSafetyConfigurationDoYouReallyWantToProceed => ResourceManager.GetString(nameof(IdAttentionThisIsASafetyDeviceYouAreTryingToMakeSomeChangesInSafetyConfigurationDoYouReallyWantToProceed), resourceCulture);
        public static string IdAtTheBeginningIsNotAllowed => ResourceManager.GetString(nameof(IdAtTheBeginningIsNotAllowed), resourceCulture);
        public static string IdAtTheEndIsNotAllowed => ResourceManager.GetString(nameof(IdAtTheEndIsNotAllowed), resourceCulture);
        public static string IdAuthenticationRequired => ResourceManager.GetString(nameof(IdAuthenticationRequired), resourceCulture);
        public static string IdAutomaticallyCheckForInstalledWinpcapAtStartup => ResourceManager.GetString(nameof(IdAutomaticallyCheckForInstalledWinpcapAtStartup), resourceCulture);
        public static string IdAutoSearchAtStartup => ResourceManager.GetString(nameof(IdAutoSearchAtStartup), resourceCulture);
        public static string IdBecauseThereIsAnActiveConnectionToAPlc => ResourceManager.GetString(nameof(IdBecauseThereIsAnActiveConnectionToAPlc), resourceCulture);
        public static string IdBeep => ResourceManager.GetString(nameof(IdBeep), resourceCulture);
        public static string IdBeepMasterAbbreviation => ResourceManager.GetString(nameof(IdBeepMasterAbbreviation), resourceCulture);
        public static string IdBeepSlaveAbbreviation => ResourceManager.GetString(nameof(IdBeepSlaveAbbreviation), resourceCulture);
        public static string IdBootP => ResourceManager.GetString(nameof(IdBootP), resourceCulture);
        public static string IdBusinessLogic => ResourceManager.GetString(nameof(IdBusinessLogic), resourceCulture);
        public static string IdBusinessLogicRuntime => ResourceManager.GetString(nameof(IdBusinessLogicRuntime), resourceCulture);
        public static string IdButtonEditToolTip => ResourceManager.GetString(nameof(IdButtonEditToolTip), resourceCulture);
        public static string IdButtonLanguagesToolTip => ResourceManager.GetString(nameof(IdButtonLanguagesToolTip), resourceCulture);
        public static string IdButtonWinkToolTip => ResourceManager.GetString(nameof(IdButtonWinkToolTip), resourceCulture);
        public static string IdCancel => ResourceManager.GetString(nameof(IdCancel), resourceCulture);
        public static string IdCautionThereIsAnActiveConnectionToAPlc => ResourceManager.GetString(nameof(IdCautionThereIsAnActiveConnectionToAPlc), resourceCulture);
        public static string IdChange => ResourceManager.GetString(nameof(IdChange), resourceCulture);
        public static string IdChangeDeviceConfiguration => ResourceManager.GetString(nameof(IdChangeDeviceConfiguration), resourceCulture);
        public static string IdChangeTheIpConfigurationOfMyNetworkAdapter => ResourceManager.GetString(nameof(IdChangeTheIpConfigurationOfMyNetworkAdapter), resourceCulture);
        public static string IdChangeTheIpConfigurationOfTheDevice => ResourceManager.GetString(nameof(IdChangeTheIpConfigurationOfTheDevice), resourceCulture);
        public static string IdCheckWinpcapAtStartup => ResourceManager.GetString(nameof(IdCheckWinpcapAtStartup), resourceCulture);
        public static string IdCheckWinpcapAtStartupToolTip => ResourceManager.GetString(nameof(IdCheckWinpcapAtStartupToolTip), resourceCulture);
        public static string IdClipboard => ResourceManager.GetString(nameof(IdClipboard), resourceCulture);
        public static string IdClipboardToolTip => ResourceManager.GetString(nameof(IdClipboardToolTip), resourceCulture);
        public static string IdClose => ResourceManager.GetString(nameof(IdClose), resourceCulture);
        public static string IdCloseToolTip => ResourceManager.GetString(nameof(IdCloseToolTip), resourceCulture);
        public static string IdClosingNetworkCardFailed => ResourceManager.GetString(nameof(IdClosingNetworkCardFailed), resourceCulture);
        public static string IdColumns => ResourceManager.GetString(nameof(IdColumns), resourceCulture);
        public static string IdCompleteFactoryReset => ResourceManager.GetString(nameof(IdCompleteFactoryReset), resourceCulture);
        public static string IdConfiguration => ResourceManager.GetString(nameof(IdConfiguration), resourceCulture);
        public static string IdConfirmAllFurtherQuestionsWithOkForThisSession => ResourceManager.GetString(nameof(IdConfirmAllFurtherQuestionsWithOkForThisSession), resourceCulture);
        public static string IdConflictedIpAddressesMultipleDevicesHaveTheSameAddress => ResourceManager.GetString(nameof(IdConflictedIpAddressesMultipleDevicesHaveTheSameAddress), resourceCulture);
        public static string IdCopyAll => ResourceManager.GetString(nameof(IdCopyAll), resourceCulture);
        public static string IdCopyAllListedDeviceInformationToClipboard => ResourceManager.GetString(nameof(IdCopyAllListedDeviceInformationToClipboard), resourceCulture);
        public static string IdCopyIP => ResourceManager.GetString(nameof(IdCopyIP), resourceCulture);
        public static string IdCopyIpAddressesOfAllSelectedDevicesToClipboard => ResourceManager.GetString(nameof(IdCopyIpAddressesOfAllSelectedDevicesToClipboard), resourceCulture);
        public static string IdCopyMAC => ResourceManager.GetString(nameof(IdCopyMAC), resourceCulture);
        public static string IdCopyMacAddressesOfAllSelectedDevicesToClipboard => ResourceManager.GetString(nameof(IdCopyMacAddressesOfAllSelectedDevicesToClipboard), resourceCulture);
        public static string IdDcp => ResourceManager.GetString(nameof(IdDcp), resourceCulture);
        public static string IdDeleteProgram => ResourceManager.GetString(nameof(IdDeleteProgram), resourceCulture);
        public static string IdDestinationMacLength => ResourceManager.GetString(nameof(IdDestinationMacLength), resourceCulture);
        public static string IdDevice => ResourceManager.GetString(nameof(IdDevice), resourceCulture);
        public static string IdDeviceIdWrongNumberOfBytes => ResourceManager.GetString(nameof(IdDeviceIdWrongNumberOfBytes), resourceCulture);
        public static string IdDeviceNameIsNoValidDnsName => ResourceManager.GetString(nameof(IdDeviceNameIsNoValidDnsName), resourceCulture);
        public static string IdDevices => ResourceManager.GetString(nameof(IdDevices), resourceCulture);
        public static string IdDeviceType => ResourceManager.GetString(nameof(IdDeviceType), resourceCulture);
        public static string IdDeviceTypeTooLong => ResourceManager.GetString(nameof(IdDeviceTypeTooLong), resourceCulture);
        public static string IdDhcp => ResourceManager.GetString(nameof(IdDhcp), resourceCulture);
        public static string IdDhcpMenuToolTip => ResourceManager.GetString(nameof(IdDhcpMenuToolTip), resourceCulture);
        public static string IdDhcpServerSettings => ResourceManager.GetString(nameof(IdDhcpServerSettings), resourceCulture);
        public static string IdDhcpSettings => ResourceManager.GetString(nameof(IdDhcpSettings), resourceCulture);
        public static string IdDisableArgeeProgramForAllSelectedDevices => ResourceManager.GetString(nameof(IdDisableArgeeProgramForAllSelectedDevices), resourceCulture);
        public static string IdDisableMaster => ResourceManager.GetString(nameof(IdDisableMaster), resourceCulture);
        public static string IdDisableProgram => ResourceManager.GetString(nameof(IdDisableProgram), resourceCulture);
        public static string IdDisableWriteProtection => ResourceManager.GetString(nameof(IdDisableWriteProtection), resourceCulture);
        public static string IdDiscoveryNetwork => ResourceManager.GetString(nameof(IdDiscoveryNetwork), resourceCulture);
        public static string IdDownloadAnArgeeProgrammIntoAllSelectedDevices => ResourceManager.GetString(nameof(IdDownloadAnArgeeProgrammIntoAllSelectedDevices), resourceCulture);
        public static string IdDoYouReallyWantToDeleteTheArgeeProgramTheDeviceSWillBeRestartedAfterDeleting => ResourceManager.GetString(nameof(IdDoYouReallyWantToDeleteTheArgeeProgramTheDeviceSWillBeRestartedAfterDeleting), resourceCulture);
        public static string IdDoYouStillWantToProceedOnYourOwnRisk => ResourceManager.GetString(nameof(IdDoYouStillWantToProceedOnYourOwnRisk), resourceCulture);
        public static string IdEipToolTip => ResourceManager.GetString(nameof(IdEipToolTip), resourceCulture);
        public static string IdEnableMaster => ResourceManager.GetString(nameof(IdEnableMaster), resourceCulture);
        public static string IdEnableWriteProtection => ResourceManager.GetString(nameof(IdEnableWriteProtection), resourceCulture);
        public static string IdEnterAnotherCharacterBeforeAndAfter => ResourceManager.GetString(nameof(IdEnterAnotherCharacterBeforeAndAfter), resourceCulture);
        public static string IdEraseNetwork => ResourceManager.GetString(nameof(IdEraseNetwork), resourceCulture);
        public static string IdExpertModeMenuToolTip => ResourceManager.GetString(nameof(IdExpertModeMenuToolTip), resourceCulture);
        public static string IdExpertViewOff => ResourceManager.GetString(nameof(IdExpertViewOff), resourceCulture);
        public static string IdExpertViewOn => ResourceManager.GetString(nameof(IdExpertViewOn), resourceCulture);
        public static string IdF5StartScanForDevicesRNshiftF5ClearDeviceList => ResourceManager.GetString(nameof(IdF5StartScanForDevicesRNshiftF5ClearDeviceList), resourceCulture);
        public static string IdFactoryReset => ResourceManager.GetString(nameof(IdFactoryReset), resourceCulture);
        public static string IdFactoryResetFailed => ResourceManager.GetString(nameof(IdFactoryResetFailed), resourceCulture);
        public static string IdFailedToChangeTheProgramStateForTheFollowingDeviceS => ResourceManager.GetString(nameof(IdFailedToChangeTheProgramStateForTheFollowingDeviceS), resourceCulture);
        public static string IdFailedToChangeTheWriteProtectionForTheFollowingDeviceS => ResourceManager.GetString(nameof(IdFailedToChangeTheWriteProtectionForTheFollowingDeviceS), resourceCulture);
        public static string IdFailedToSetTheIpConfiguration => ResourceManager.GetString(nameof(IdFailedToSetTheIpConfiguration), resourceCulture);
        public static string IdFailedToSetTheName => ResourceManager.GetString(nameof(IdFailedToSetTheName), resourceCulture);
        public static string IdFound => ResourceManager.GetString(nameof(IdFound), resourceCulture);
        public static string IdFwVersion => ResourceManager.GetString(nameof(IdFwVersion), resourceCulture);
        public static string IdGateway => ResourceManager.GetString(nameof(IdGateway), resourceCulture);
        public static string IdHasToBeDifferentTo => ResourceManager.GetString(nameof(IdHasToBeDifferentTo), resourceCulture);
        public static string IdHowToUseTheDhcpFeature => ResourceManager.GetString(nameof(IdHowToUseTheDhcpFeature), resourceCulture);
        public static string IdIbtpStatusDeclinedIpConfigurationChange => ResourceManager.GetString(nameof(IdIbtpStatusDeclinedIpConfigurationChange), resourceCulture);
        public static string IdIbtpStatusDeclinedWinkCommand => ResourceManager.GetString(nameof(IdIbtpStatusDeclinedWinkCommand), resourceCulture);
        public static string IdIbtpStatusFailure => ResourceManager.GetString(nameof(IdIbtpStatusFailure), resourceCulture);
        public static string IdIbtpStatusSuccess => ResourceManager.GetString(nameof(IdIbtpStatusSuccess), resourceCulture);
        public static string IdIbtpStatusUnknown => ResourceManager.GetString(nameof(IdIbtpStatusUnknown), resourceCulture);
        public static string IdInSameSubnetAsNetworkAdapter => ResourceManager.GetString(nameof(IdInSameSubnetAsNetworkAdapter), resourceCulture);
        public static string IdInsufficientIpRange => ResourceManager.GetString(nameof(IdInsufficientIpRange), resourceCulture);
        public static string IdInvalidIpAddressNonOfAvailableCommunicationProtocolsProvidesLegalIpAddressForThisDevice => ResourceManager.GetString(nameof(IdInvalidIpAddressNonOfAvailableCommunicationProtocolsProvidesLegalIpAddressForThisDevice), resourceCulture);
        public static string IdInvalidLeaseTime => ResourceManager.GetString(nameof(IdInvalidLeaseTime), resourceCulture);
        public static string IdIP => ResourceManager.GetString(nameof(IdIP), resourceCulture);
        public static string IdIpAddress => ResourceManager.GetString(nameof(IdIpAddress), resourceCulture);
        public static string IdIpAddressNotInGatewayRange => ResourceManager.GetString(nameof(IdIpAddressNotInGatewayRange), resourceCulture);
        public static string IdIpConfiguration => ResourceManager.GetString(nameof(IdIpConfiguration), resourceCulture);
        public static string IdIpConfigurationRotaryMode => ResourceManager.GetString(nameof(IdIpConfigurationRotaryMode), resourceCulture);
        public static string IdIpConflict => ResourceManager.GetString(nameof(IdIpConflict), resourceCulture);
        public static string IdIpStartAddress => ResourceManager.GetString(nameof(IdIpStartAddress), resourceCulture);
        public static string IdIsTheListedDeviceInTheCorrectSubnet => ResourceManager.GetString(nameof(IdIsTheListedDeviceInTheCorrectSubnet), resourceCulture);
        public static string IdItIsNotPossibleToSearchForProfinetDevicesViaDcpBecauseWinpcapCouldNotBeStarted => ResourceManager.GetString(nameof(IdItIsNotPossibleToSearchForProfinetDevicesViaDcpBecauseWinpcapCouldNotBeStarted), resourceCulture);
        public static string IdItIsNotPossibleToSearchForProfinetDevicesViaDcpBecauseWinpcapCouldNotBeStartedDueToAnUnknownFailure => ResourceManager.GetString(nameof(IdItIsNotPossibleToSearchForProfinetDevicesViaDcpBecauseWinpcapCouldNotBeStartedDueToAnUnknownFailure), resourceCulture);
        public static string IdItIsNotPossibleToSearchForProfinetDevicesViaDcpBecauseWinpcapSeemsToBeNotInstalled => ResourceManager.GetString(nameof(IdItIsNotPossibleToSearchForProfinetDevicesViaDcpBecauseWinpcapSeemsToBeNotInstalled), resourceCulture);
        public static string IdKernelVersion => ResourceManager.GetString(nameof(IdKernelVersion), resourceCulture);
        public static string IdLanguage => ResourceManager.GetString(nameof(IdLanguage), resourceCulture);
        public static string IdLeaseTimeS => ResourceManager.GetString(nameof(IdLeaseTimeS), resourceCulture);
        public static string IdLegacyReset => ResourceManager.GetString(nameof(IdLegacyReset), resourceCulture);
        public static string IdLoadProgram => ResourceManager.GetString(nameof(IdLoadProgram), resourceCulture);
        public static string IdLocked => ResourceManager.GetString(nameof(IdLocked), resourceCulture);
        public static string IdMAC => ResourceManager.GetString(nameof(IdMAC), resourceCulture);
        public static string IdMacAddress => ResourceManager.GetString(nameof(IdMacAddress), resourceCulture);
        public static string IdMax63CharactersAllowedBetweenTwo => ResourceManager.GetString(nameof(IdMax63CharactersAllowedBetweenTwo), resourceCulture);
        public static string IdMax63CharactersWithoutAreAllowed => ResourceManager.GetString(nameof(IdMax63CharactersWithoutAreAllowed), resourceCulture);
        public static string IdMessageDetails => ResourceManager.GetString(nameof(IdMessageDetails), resourceCulture);
        public static string IdMode => ResourceManager.GetString(nameof(IdMode), resourceCulture);
        public static string IdMultiple => ResourceManager.GetString(nameof(IdMultiple), resourceCulture);
        public static string IdNameTooLong => ResourceManager.GetString(nameof(IdNameTooLong), resourceCulture);
        public static string IdNameWithInvalidCharacters => ResourceManager.GetString(nameof(IdNameWithInvalidCharacters), resourceCulture);
        public static string IdNameWithIpFormat => ResourceManager.GetString(nameof(IdNameWithIpFormat), resourceCulture);
        public static string IdNameWithNumericStartingLabel => ResourceManager.GetString(nameof(IdNameWithNumericStartingLabel), resourceCulture);
        public static string IdNameWithTooLongLabel => ResourceManager.GetString(nameof(IdNameWithTooLongLabel), resourceCulture);
        public static string IdNameWithWrongBeginning => ResourceManager.GetString(nameof(IdNameWithWrongBeginning), resourceCulture);
        public static string IdNameWrongFirstCharacter => ResourceManager.GetString(nameof(IdNameWrongFirstCharacter), resourceCulture);
        public static string IdNameWrongLastCharacter => ResourceManager.GetString(nameof(IdNameWrongLastCharacter), resourceCulture);
        public static string IdNetmask => ResourceManager.GetString(nameof(IdNetmask), resourceCulture);
        public static string IdNetworkCardNotFound => ResourceManager.GetString(nameof(IdNetworkCardNotFound), resourceCulture);
        public static string IdNetworkReset => ResourceManager.GetString(nameof(IdNetworkReset), resourceCulture);
        public static string IdNetworkWink => ResourceManager.GetString(nameof(IdNetworkWink), resourceCulture);
        public static string IdNo => ResourceManager.GetString(nameof(IdNo), resourceCulture);
        public static string IdNoFreeNetworkAdapterFoundToScanForDevices => ResourceManager.GetString(nameof(IdNoFreeNetworkAdapterFoundToScanForDevices), resourceCulture);
        public static string IdNone => ResourceManager.GetString(nameof(IdNone), resourceCulture);
        public static string IdNotSet => ResourceManager.GetString(nameof(IdNotSet), resourceCulture);
        public static string IdNumbersAtTheBeginningAreNotAllowed => ResourceManager.GetString(nameof(IdNumbersAtTheBeginningAreNotAllowed), resourceCulture);
        public static string IdOk => ResourceManager.GetString(nameof(IdOk), resourceCulture);
        public static string IdOneOrBothAlreadyRunning => ResourceManager.GetString(nameof(IdOneOrBothAlreadyRunning), resourceCulture);
        public static string IdOnlyCharactersAZ09AndAreAllowed => ResourceManager.GetString(nameof(IdOnlyCharactersAZ09AndAreAllowed), resourceCulture);
        public static string IdOpeningNetworkCardFailed => ResourceManager.GetString(nameof(IdOpeningNetworkCardFailed), resourceCulture);
        public static string IdOpeningNetworkCardSFailed => ResourceManager.GetString(nameof(IdOpeningNetworkCardSFailed), resourceCulture);
        public static string IdOverwriteArgeeProgramWithEmptyDataForAllSelectedDevices => ResourceManager.GetString(nameof(IdOverwriteArgeeProgramWithEmptyDataForAllSelectedDevices), resourceCulture);
        public static string IdPgm => ResourceManager.GetString(nameof(IdPgm), resourceCulture);
        public static string IdPgmDhcp => ResourceManager.GetString(nameof(IdPgmDhcp), resourceCulture);
        public static string IdPleaseSelectAnAction => ResourceManager.GetString(nameof(IdPleaseSelectAnAction), resourceCulture);
        public static string IdPortXyzWithXYZ09IsNotAllowed => ResourceManager.GetString(nameof(IdPortXyzWithXYZ09IsNotAllowed), resourceCulture);
        public static string IdPreliminaryVersion => ResourceManager.GetString(nameof(IdPreliminaryVersion), resourceCulture);
        public static string IdPressSearchButtonToDetectDevices => ResourceManager.GetString(nameof(IdPressSearchButtonToDetectDevices), resourceCulture);
        public static string IdProgram => ResourceManager.GetString(nameof(IdProgram), resourceCulture);
        public static string IdProgramVersion => ResourceManager.GetString(nameof(IdProgramVersion), resourceCulture);
        public static string IdProtocol => ResourceManager.GetString(nameof(IdProtocol), resourceCulture);
        public static string IdReboot => ResourceManager.GetString(nameof(IdReboot), resourceCulture);
        public static string IdRemoveWriteProtectionForAllSelectedDevices => ResourceManager.GetString(nameof(IdRemoveWriteProtectionForAllSelectedDevices), resourceCulture);
        public static string IdRequirementsForAllSelectedDevices => ResourceManager.GetString(nameof(IdRequirementsForAllSelectedDevices), resourceCulture);
        public static string IdResetNetworkConfigurationToFactoryDefaultValues => ResourceManager.GetString(nameof(IdResetNetworkConfigurationToFactoryDefaultValues), resourceCulture);
        public static string IdResetTheDeviceToFactorySettings => ResourceManager.GetString(nameof(IdResetTheDeviceToFactorySettings), resourceCulture);
        public static string IdResetTheNetworkConfigurationOfAllSelectedDevices => ResourceManager.GetString(nameof(IdResetTheNetworkConfigurationOfAllSelectedDevices), resourceCulture);
        public static string IdResponseDelayWrongNumberOfBytes => ResourceManager.GetString(nameof(IdResponseDelayWrongNumberOfBytes), resourceCulture);
        public static string IdRestartDeviceReboot => ResourceManager.GetString(nameof(IdRestartDeviceReboot), resourceCulture);
        public static string IdRestore => ResourceManager.GetString(nameof(IdRestore), resourceCulture);
        public static string IdRotary => ResourceManager.GetString(nameof(IdRotary), resourceCulture);
        public static string IdRunning => ResourceManager.GetString(nameof(IdRunning), resourceCulture);
        public static string IdSameAndSupportedDeviceType => ResourceManager.GetString(nameof(IdSameAndSupportedDeviceType), resourceCulture);
        public static string IdSearch => ResourceManager.GetString(nameof(IdSearch), resourceCulture);
        public static string IdSelectNetworkAdapter => ResourceManager.GetString(nameof(IdSelectNetworkAdapter), resourceCulture);
        public static string IdSendingPackedFailed => ResourceManager.GetString(nameof(IdSendingPackedFailed), resourceCulture);
        public static string IdSendingPackedForFactoryResetFailed => ResourceManager.GetString(nameof(IdSendingPackedForFactoryResetFailed), resourceCulture);
        public static string IdSendingPackedForScanFailed => ResourceManager.GetString(nameof(IdSendingPackedForScanFailed), resourceCulture);
        public static string IdSendingPackedForWinkFailed => ResourceManager.GetString(nameof(IdSendingPackedForWinkFailed), resourceCulture);
        public static string IdSendingPackedToSetIpFailed => ResourceManager.GetString(nameof(IdSendingPackedToSetIpFailed), resourceCulture);
        public static string IdSendingPackedToSetNameFailed => ResourceManager.GetString(nameof(IdSendingPackedToSetNameFailed), resourceCulture);
        public static string IdService => ResourceManager.GetString(nameof(IdService), resourceCulture);
        public static string IdSetClock => ResourceManager.GetString(nameof(IdSetClock), resourceCulture);
        public static string IdSetDeviceParametersAndNetworkConfigurationToFactoryDefaultValues => ResourceManager.GetString(nameof(IdSetDeviceParametersAndNetworkConfigurationToFactoryDefaultValues), resourceCulture);
        public static string IdSetHfRfidReaderBusAddress => ResourceManager.GetString(nameof(IdSetHfRfidReaderBusAddress), resourceCulture);
        public static string IdSetInDevice => ResourceManager.GetString(nameof(IdSetInDevice), resourceCulture);
        public static string IdSetInternalClockOfTheDeviceToTheCurrentTime => ResourceManager.GetString(nameof(IdSetInternalClockOfTheDeviceToTheCurrentTime), resourceCulture);
        public static string IdSetIpConfigurationTemporarily => ResourceManager.GetString(nameof(IdSetIpConfigurationTemporarily), resourceCulture);
        public static string IdSetLeaseTime => ResourceManager.GetString(nameof(IdSetLeaseTime), resourceCulture);
        public static string IdSetLeaseTimeToInfinite => ResourceManager.GetString(nameof(IdSetLeaseTimeToInfinite), resourceCulture);
        public static string IdSettingIpConfigurationFailed => ResourceManager.GetString(nameof(IdSettingIpConfigurationFailed), resourceCulture);
        public static string IdSettingNameFailed => ResourceManager.GetString(nameof(IdSettingNameFailed), resourceCulture);
        public static string IdSettingTheTimeFailedFor => ResourceManager.GetString(nameof(IdSettingTheTimeFailedFor), resourceCulture);
        public static string IdSettingTheTimeFailedForAllSelectedDevices => ResourceManager.GetString(nameof(IdSettingTheTimeFailedForAllSelectedDevices), resourceCulture);
        public static string IdSettingTheTimeWasSuccessfulFor => ResourceManager.GetString(nameof(IdSettingTheTimeWasSuccessfulFor), resourceCulture);
        public static string IdSettingTheTimeWasSuccessfulForAllSelectedDevices => ResourceManager.GetString(nameof(IdSettingTheTimeWasSuccessfulForAllSelectedDevices), resourceCulture);
        public static string IdSetWriteProtectionForAllSelectedDevices => ResourceManager.GetString(nameof(IdSetWriteProtectionForAllSelectedDevices), resourceCulture);
        public static string IdSourceMacLength => ResourceManager.GetString(nameof(IdSourceMacLength), resourceCulture);
        public static string IdStartDhcp => ResourceManager.GetString(nameof(IdStartDhcp), resourceCulture);
        public static string IdStartDhcpFeature => ResourceManager.GetString(nameof(IdStartDhcpFeature), resourceCulture);
        public static string IdStartDhcpMenu => ResourceManager.GetString(nameof(IdStartDhcpMenu), resourceCulture);
        public static string IdStationName => ResourceManager.GetString(nameof(IdStationName), resourceCulture);
        public static string IdStatusMessages => ResourceManager.GetString(nameof(IdStatusMessages), resourceCulture);
        public static string IdStopDhcpMenu => ResourceManager.GetString(nameof(IdStopDhcpMenu), resourceCulture);
        public static string IdSupported => ResourceManager.GetString(nameof(IdSupported), resourceCulture);
        public static string IdSwitchColumnsVisibility => ResourceManager.GetString(nameof(IdSwitchColumnsVisibility), resourceCulture);
        public static string IdTheArgeeProgramWillBeDeletedBecauseTheArgeeWriteProtectionIsNotSet => ResourceManager.GetString(nameof(IdTheArgeeProgramWillBeDeletedBecauseTheArgeeWriteProtectionIsNotSet), resourceCulture);
        public static string IdTheArgeeProgramWillNotBeDeletedBecauseTheArgeeWriteProtectionIsActive => ResourceManager.GetString(nameof(IdTheArgeeProgramWillNotBeDeletedBecauseTheArgeeWriteProtectionIsActive), resourceCulture);
        public static string IdTheDevicePasswordIsRequiredToPerformTheActionForIp => ResourceManager.GetString(nameof(IdTheDevicePasswordIsRequiredToPerformTheActionForIp), resourceCulture);
        public static string IdTheDeviceSWithTheFollowingIpSHaveAnActiveConnectionToAPlc => ResourceManager.GetString(nameof(IdTheDeviceSWithTheFollowingIpSHaveAnActiveConnectionToAPlc), resourceCulture);
        public static string IdTheFollowingDeviceSDidNotAnswer => ResourceManager.GetString(nameof(IdTheFollowingDeviceSDidNotAnswer), resourceCulture);
        public static string IdTheFormatXXXXWithX0999IsNotAllowed => ResourceManager.GetString(nameof(IdTheFormatXXXXWithX0999IsNotAllowed), resourceCulture);
        public static string IdTheHotkeyCtrlAltF => ResourceManager.GetString(nameof(IdTheHotkeyCtrlAltF), resourceCulture);
        public static string IdTheLeaseTimeValueIsNotValid => ResourceManager.GetString(nameof(IdTheLeaseTimeValueIsNotValid), resourceCulture);
        public static string IdTheMaxNumberOfCharactersIs240 => ResourceManager.GetString(nameof(IdTheMaxNumberOfCharactersIs240), resourceCulture);
        public static string IdTheOperationCouldNotBeExecutedBecauseThereIsAnActiveConnectionToAPlc => ResourceManager.GetString(nameof(IdTheOperationCouldNotBeExecutedBecauseThereIsAnActiveConnectionToAPlc), resourceCulture);
        public static string IdTheOperationCouldNotBeExecutedForIp => ResourceManager.GetString(nameof(IdTheOperationCouldNotBeExecutedForIp), resourceCulture);
        public static string IdThereAreNoSuitableNetworkAdapters => ResourceManager.GetString(nameof(IdThereAreNoSuitableNetworkAdapters), resourceCulture);
        public static string IdTheWebsiteOfTheDeviceCannotBeOpened => ResourceManager.GetString(nameof(IdTheWebsiteOfTheDeviceCannotBeOpened), resourceCulture);
        public static string IdTheWebsiteOfTheDeviceCannotBeOpenedCurrentDeviceHasAnIpConflict => ResourceManager.GetString(nameof(IdTheWebsiteOfTheDeviceCannotBeOpenedCurrentDeviceHasAnIpConflict), resourceCulture);
        public static string IdTheWriteProtectionWasSuccessfullyChanged => ResourceManager.GetString(nameof(IdTheWriteProtectionWasSuccessfullyChanged), resourceCulture);
        public static string IdThisOptionIsCurrentlyNotAvailablePleaseUseTheDeviceSWebInterface => ResourceManager.GetString(nameof(IdThisOptionIsCurrentlyNotAvailablePleaseUseTheDeviceSWebInterface), resourceCulture);
        public static string IdVendorIdWrongNumberOfBytes => ResourceManager.GetString(nameof(IdVendorIdWrongNumberOfBytes), resourceCulture);
        public static string IdWaitForDevicesToBeFound => ResourceManager.GetString(nameof(IdWaitForDevicesToBeFound), resourceCulture);
        public static string IdWaitForDevicesToBeFoundViaDhcpThenSelectDeviceAndAssignIpAddressWithChangeF2 => ResourceManager.GetString(nameof(IdWaitForDevicesToBeFoundViaDhcpThenSelectDeviceAndAssignIpAddressWithChangeF2), resourceCulture);
        public static string IdWarningDoNotTurnOffTheDeviceDuringThisOperation => ResourceManager.GetString(nameof(IdWarningDoNotTurnOffTheDeviceDuringThisOperation), resourceCulture);
        public static string IdWarningItIsStronglyRecommendedToKeepTheWriteProtectionEnabled => ResourceManager.GetString(nameof(IdWarningItIsStronglyRecommendedToKeepTheWriteProtectionEnabled), resourceCulture);
        public static string IdWarningThereSeemsToBeAnotherDhcpServerInTheNetwork => ResourceManager.GetString(nameof(IdWarningThereSeemsToBeAnotherDhcpServerInTheNetwork), resourceCulture);
        public static string IdWillAutomaticallySearchForDevicesAtStartup => ResourceManager.GetString(nameof(IdWillAutomaticallySearchForDevicesAtStartup), resourceCulture);
        public static string IdWindowsFirewallMayBlockApplication => ResourceManager.GetString(nameof(IdWindowsFirewallMayBlockApplication), resourceCulture);
        public static string IdWink => ResourceManager.GetString(nameof(IdWink), resourceCulture);
        public static string IdWinkFailedForTheFollowingDeviceS => ResourceManager.GetString(nameof(IdWinkFailedForTheFollowingDeviceS), resourceCulture);
        public static string IdWinpcapIsNotInstalled => ResourceManager.GetString(nameof(IdWinpcapIsNotInstalled), resourceCulture);
        public static string IdWinPcapRequired => ResourceManager.GetString(nameof(IdWinPcapRequired), resourceCulture);
        public static string IdWrongFormat => ResourceManager.GetString(nameof(IdWrongFormat), resourceCulture);
    }
}

using System.Runtime.Serialization;
using Bratera.Foundations.Globalization;

namespace NoteDeFraisPortable.Model
{
	/// <summary>
	/// Évènements
	/// </summary>
	[DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
	public enum EventType
	{
		/// <summary>
		/// Soumettre la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		SubmitMission = 1,
		/// <summary>
		/// Validation de la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ValidateMission,
		/// <summary>
		/// Rejet de la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		RejectMission,
		/// <summary>
		/// Remboursement de la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ReimburseMission,
		/// <summary>
		/// Clotûre de la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		CloseMission,
		/// <summary>
		/// Commentaire sur la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		CommentMission,
		/// <summary>
		/// Validation et exportation de la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ValidateAndExportMission,
		/// <summary>
		/// Mise à jour d'une facture par le validateur
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice )]
		UpdateInvoiceByValidator,
		/// <summary>
		/// Création d'une mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		CreateMission,
		/// <summary>
		/// Exportation de la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ExportMission,
		/// <summary>
		/// Exportation de la mission dans la plateforme QuickBooks
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice, ElementType.Mission )]
		ExportMissionToQuickBooks,
		/// <summary>
		/// Pré-soumission de la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		PreSubmitMission,
		/// <summary>
		/// Revu et soumission de la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ReviewAndSubmitMission,
		/// <summary>
		/// Mise à jour de la date du période par l'Admin ou Accountant
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		UpdateAccountingPeriodByAdminOrAccountant,
		/// <summary>
		/// Rassembler du collecteur d'utilisateur
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.User, ElementType.UserCollectorConnection )]
		AddUserCollectorConnection,
		/// <summary>
		/// User collector connection update event
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.UserCollectorConnection, ElementType.User )]
		UpdateUserCollectorConnection,
		/// <summary>
		/// Rassembler des factures du collecteur d'utilisateur
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.UserCollectorConnection )]
		GetUserCollectedBills,
		/// <summary>
		/// Arrêt du renouvellement automatique
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Company, default( ElementType ) )]
		StopAutoRenew,
		/// <summary>
		/// Validation du compte partenaire
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.UserCollectorConnection, ElementType.User )]
		ValidateUserCollectorConnection,
		/// <summary>
		/// Passez au mode délégué
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.DelegateAccess )]
		SwitchAsDelegatedUser,
		/// <summary>
		/// Suppression de connexion d'utilisateur
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.UserCollectorConnection )]
		DeleteUserCollectorConnection,
		/// <summary>
		/// Exporter la mission vers Ibiza
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ExportMissionToIbiza,
		/// <summary>
		/// Valider la carte virtuelle
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.VirtualCard )]
		ValidateVirtualCard,
		/// <summary>
		/// Rejeter la carte virtuelle
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.VirtualCard )]
		RejectVirtualCard,
		/// <summary>
		/// Nouvelle carte virtuelle
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.VirtualCard )]
		RequestVirtualCard,
		/// <summary>
		/// Nouvelle Carte virtuelle appoveé automatiquement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.VirtualCard )]
		RequestVirtualCardAndAutoApproved,
		/// <summary>
		/// Valider une dépense
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice )]
		ValidatedPurchaseByAccountant,
		/// <summary>
		/// Auto valider la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		AutoValidateMission,

		/// <summary>
		/// Ajout de la méthode de paiement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.ProPaymentInstrument )]
		AddProPaymentInstrument,
		/// <summary>
		/// Mise à jour de la méthode de paiement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.ProPaymentInstrument )]
		UpdateProPaymentInstrument,
		/// <summary>
		/// Désactivation de la carte virtuelle
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.VirtualCard )]
		DisableVirtualCard,
		/// <summary>
		/// Exportation de la mission dans la plateforme Inexweb
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ExportMissionToInexweb,
		/// <summary>
		/// Exportation de purchase vers InvoiceSAP
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice )]
		ExportPurchaseToSapByDesign,
		/// <summary>
		/// Créer de règle
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Rule )]
		CreateRule,
		/// <summary>
		/// Suppression de règle
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Rule )]
		DeleteRule,
		/// <summary>
		/// Mise à jour de règle
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Rule )]
		UpdateRule,
		/// <summary>
		/// Supprimer la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		DeleteMission,
		/// <summary>
		/// Restaurer la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		RestoreMission,
		/// <summary>
		/// Validation et exportation automatique de la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		AutoValidateAndExportMission,
		/// <summary>
		/// Supprimer l'intégration de l'état
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Company )]
		DisconnectIntegration = 41,
		/// <summary>
		/// Exportation de la mission vers Sage VSA v1
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice )]
		ExportMissionToVSA,
		/// <summary>
		/// This member has no explicit value, so it takes the next one after ExportMissionToVSA:
		/// DisconnectIntegration is 41, ExportMissionToVSA is 42, and this one is 43.
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice )]
		ExportInvoiceToSiebel,
		/// <summary>
		/// Création de la facture
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice )]
		CreateInvoice = 97,
		/// <summary>
		/// Suppression de la facture
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice )]
		DeleteInvoice,
		/// <summary>
		/// Mise à jour de la facture
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice )]
		UpdateInvoice,
		/// <summary>
		/// Ajout de Tag
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Tag )]
		AddTag = 100,
		/// <summary>
		/// Mise à jour de Tag
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Tag )]
		UpdateTag,
		/// <summary>
		/// Suppression de Tag
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Tag )]
		DeleteTag,

		/// <summary>
		/// Ajout paramétrage de l'intégration de la compagnie
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.CompanyIntegrationSettings )]
		AddCompanyIntegrationSettings,
		/// <summary>
		/// Mise à jour paramétrage de l'intégration de la compagnie
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.CompanyIntegrationSettings )]
		UpdateCompanyIntegrationSettings,
		/// <summary>
		/// Début d'intégration
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.CompanyIntegration )]
		IntegrationStart,
		/// <summary>
		/// Fin d'intégration
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.CompanyIntegration )]
		IntegrationComplete,
		/// <summary>
		/// Exclure la mission de l'exportation
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		IgnoreMissionInExport,
		/// <summary>
		/// Associez l'entreprise au partenaire
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Company )]
		AttachCompanyToPartner,
		/// <summary>
		/// Pré-soumission de la carte virtuelle
		/// </summary>
		[EnumMember]
		PreSubmitVirtualCard,
		/// <summary>
		/// Approuver la carte virtuelle
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.VirtualCard )]
		ApproveVirtualCard,
		/// <summary>
		/// Commenter la carte virtuelle
		/// </summary>
		[EnumMember]
		CommentVirtualCard,
		/// <summary>
		/// Revu et soumission de la carte virtuelle
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.VirtualCard )]
		ReviewAndSubmitVirtualCard,
		/// <summary>
		/// Automatic integration event
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.CompanyIntegration )]
		AutoImport,
		/// <summary>
		/// Automatic execution expense event
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.CompanyIntegration )]
		AutoExport,
		/// <summary>
		/// Execution of export event
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.CompanyIntegration )]
		Export,
		/// <summary>
		/// Execution of import event
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.CompanyIntegration )]
		Import,
		/// <summary>
		/// Soumettre le véhicule
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Vehicle )]
		SubmitVehicle,
		/// <summary>
		/// Valider le véhicule
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Vehicle )]
		ValidateVehicle,
		/// <summary>
		/// Approuver le véhicule
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Vehicle )]
		ApproveVehicle,
		/// <summary>
		/// Rejeter le véhicule
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Vehicle )]
		RejectVehicle,
		/// <summary>
		/// Commenter le véhicule
		/// </summary>
		[EnumMember]
		CommentVehicle,
		/// <summary>
		/// Désactiver le véhicule
		/// </summary>
		[EnumMember]
		DisableVehicle,
		/// <summary>
		/// Pré-soumettre le véhicule
		/// </summary>
		[EnumMember]
		PreSubmitVehicle,
		/// <summary>
		/// Auto-approuver le véhicule
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Vehicle )]
		AutoApproveVehicle,
		/// <summary>
		/// Ajouter un solde pour l'export
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.CompanyIntegration )]
		AddBalanceExport,
		/// <summary>
		/// Paiement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Company )]
		Payment,
		/// <summary>
		/// Resoumettre le véhicule après l'approbation
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Vehicle )]
		ReSubmitVehicleAfterApproval,
		/// <summary>
		/// Export via API
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission, ElementType.CompanyIntegration )]
		ExportByAPI,
		/// <summary>
		/// Split mission log invoice problem detail data
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		SplitMissionInvoicesByProblems,

		/// <summary>
		/// Soumettre l'ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		SubmitMissionOrder = 131,
		/// <summary>
		/// Valider l'ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ValidateMissionOrder,
		/// <summary>
		/// Rejeter l'ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		RejectMissionOrder,
		/// <summary>
		/// Clôturer l'ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		CloseMissionOrder,
		/// <summary>
		/// Commenter l'ordre de mission
		/// </summary>
		[EnumMember]
		CommentMissionOrder,
		/// <summary>
		/// Création d'un ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		CreateMissionOrder,
		/// <summary>
		/// Pré-soumettre l'ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		PreSubmitMissionOrder,
		/// <summary>
		/// Revu et soumission de l'ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ReviewAndSubmitMissionOrder,
		/// <summary>
		/// Annuler l'ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		CancelMissionOrder,
		/// <summary>
		/// Supprimer l'ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		DeleteMissionOrder,
		/// <summary>
		/// Validation et exportation de l'ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ValidateAndExportMissionOrder,
		/// <summary>
		/// Validation de la facture par AEAT
		/// </summary>
		[EnumMember]
		ValidatedInvoiceByAEAT,
		/// <summary>
		/// Rejet de la facture par AEAT
		/// </summary>
		[EnumMember]
		RejectedInvoiceByAEAT,
		/// <summary>
		/// Semi-validation de la facture par AEAT
		/// </summary>
		[EnumMember]
		SemiValidatedInvoiceByAEAT,
		/// <summary>
		/// Auto valider l'ordre de mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		AutoValidateMissionOrder,
		/// <summary>
		/// Ajouter l'affectation de règles
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.RuleAssignment)]
		AddRuleAssignment,
		/// <summary>
		/// Mettre à jour les champs
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.Mission, ElementType.VirtualCard, ElementType.Company)]
		UpdateFields,


		/// <summary>
		/// Paiement à partir de l'appli mobile
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Company )]
		PaymentFromMobile,
		/// <summary>
		/// Ajout d'un document d'archive au dernier flux d'archives du document
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( 
			ElementType.Mission, 
			ElementType.Advance, 
			ElementType.Invoice, 
			ElementType.MissionOrder, 
			ElementType.VirtualCard )]
		AttacheFile = 150,
		/// <summary>
		/// Suppression d'un document d'archive du dernier flux d'archives du document
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(
			ElementType.Mission,
			ElementType.Advance,
			ElementType.MissionOrder,
			ElementType.VirtualCard,
			ElementType.Invoice )]
		DeleteFile,
		/// <summary>
		/// Correction automatique des valeurs de kilométrage
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice )]
		AutoCorrectMileageValues = 152,
		/// <summary>
		/// Auto Import from TravelPerk
		/// </summary>
		[EnumMember]
		AutoImportTravelPerk,
		/// <summary>
		/// Ajoutez les paramètres de paiement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.Budget, ElementType.BrateraCard)]
		AddPaymentConfigs,
		/// <summary>
		/// Mettez à jour les paramètres de paiement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.Budget, ElementType.BrateraCard)]
		UpdatePaymentConfigs,
		/// <summary>
		/// Commencer l'intégration des données BI
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.BIDataIntegration)]
		BIIntegrationStart,
		/// <summary>
		/// Terminer l'intégration des données BI
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.BIDataIntegration)]
		BIIntegrationComplete,
		/// <summary>
		/// Createのevent
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Vehicle )]
		CreateVehicleByOCR = 164,
		/// <summary>
		/// Rafraîchissement Mileage valeur
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Invoice )]
		RefreshtMileageValues = 165,
		/// <summary>
		/// Remboursement du solde des utilisateurs
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.User )]
		BalanceReimbursement = 166,
		/// <summary>
		/// Déplacement de la transaction du budget
		/// </summary>
		[EnumMember]
		MoveBudgetTransaction = 167,
		/// <summary>
		/// Commander la carte physique
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.PhysicalCard)]
		OrderPhysicalCard,
		/// <summary>
		/// Activation de la carte physique
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.PhysicalCard)]
		ActivatePhysicalCard,
		/// <summary>
		/// Suspension de la carte physique
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.PhysicalCard)]
		SuspendPhysicalCard,
		/// <summary>
		/// Carte réassignée
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.PhysicalCard)]
		ResumePhysicalCard,
		/// <summary>
		/// Annulation de la carte physique
		/// </summary>
		[EnumMember]
		CancelingPhysicalCard,
		/// <summary>
		/// Carte physique annulée
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.PhysicalCard)]
		CanceledPhysicalCard,
		/// <summary>
		/// Card Renew
		/// </summary>
		[EnumMember]
		RenewedPhysicalCard,
		/// <summary>
		/// Exportation de la mission dans la plateforme DATEV
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.Mission )]
		ExportMissionToDatev,
		/// <summary>
		/// Suspension automatique de la carte Bratera
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.Card)]
		AutoSuspendBrateraCard,
		/// <summary>
		/// Reprise automatique de la carte Bratera
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.Card)]
		AutoResumeBrateraCard,
		/// <summary>
		/// Renouvellement automatique du budget
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(
			ElementType.VirtualCard)]
		AutomaticBudgetRenewal = 190,
		/// <summary>
		/// Mettre à jour le statut de vérification d'intégration de Swan
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(
			ElementType.CompanyLink)]
		UpdateSwanCompanyOnboardingVerificationStatus,
		/// <summary>
		/// Invitation envoyé
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.BrateraCard)]
		InviteSentBrateraCard = 192,
		/// <summary>
		/// Carte Bratera activée
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.BrateraCard)]
		EnabledBrateraCard,
		/// <summary>
		/// Suspension de la carte Bratera
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.BrateraCard)]
		SuspendBrateraCard,
		/// <summary>
		/// En attente de vérification d'identité
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.BrateraCard)]
		WaitingForIdentityVerification,
		/// <summary>
		/// Annulation de la carte Bratera
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.BrateraCard)]
		CanceledBrateraCard,
		/// <summary>
		/// Traitement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.BrateraCard)]
		ProcessingBrateraCard = 198,
		/// <summary>
		/// Problème de liaison de l'utilisateur
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.BrateraCard)]
		BindingUserErrorBrateraCard,
		/// <summary>
		/// Transférer automatiquement à l'approbateur suivant
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.Mission, ElementType.Advance, ElementType.MissionOrder)]
		AutoSkippedToTheNextValidator,
		/// <summary>
		/// Activation de la carte physique par identifiant
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.PhysicalCard)]
		ActivatePhysicalCardByIdentifier,
		/// <summary>
		/// Ajouter un budget
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.Budget)]
		AddBudget,
		/// <summary>
		/// Mission expirée
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(
			ElementType.Mission,
			ElementType.Advance)]
		ExpireMission,
		/// <summary>
		/// Rappeler la mission
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.Mission)]
		RecallMission,
		/// <summary>
		/// Créer une avance à restituer automatiquement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(
			ElementType.Mission,
			ElementType.Advance)]
		CreateAutoRestituteAdvance,
		/// <summary>
		/// Clôturer une avance à restituer automatiquement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(
			ElementType.Mission,
			ElementType.Advance)]
		CloseAutoRestituteAdvance,
		/// <summary>
		/// Ajouter plusieurs budgets avec succès
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.Budget)]
		BulkAddBudgetsSucceeded,
		/// <summary>
		/// Ajouter plusieurs budgets a échoué
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.Budget)]
		BulkAddBudgetsFailed,
		/// <summary>
		/// Créer un budget approuvé
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType( ElementType.VirtualCard )]
		CreateApprovedBudget,
		/// <summary>
		/// Prélèvement SEPA succès
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.SepaPaymentInstrument)]
		SepaPaymentSuccess,
		/// <summary>
		/// Prélèvement SEPA échoué
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.SepaPaymentInstrument)]
		SepaPaymentFailed,
		/// <summary>
		/// Début de l'intégration EBICS
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.CompanyEbics)]
		EbicsIntegrationStart,
		/// <summary>
		/// Fin d'intégration EBICS
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.CompanyEbics)]
		EbicsIntegrationCompleted,
		/// <summary>
		/// Ajout paramètre de paiement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.PaymentInstrument)]
		AddPaymentInstrument,
		/// <summary>
		/// Mise à jour paramètre de paiement
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.PaymentInstrument)]
		UpdatePaymentInstrument,
		/// <summary>
		/// Ajouter un utilisateur
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.User)]
		AddUser,
		/// <summary>
		/// Mettre à jour un utilisateur
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.User)]
		UpdateUser,
		/// <summary>
		/// Synchronisation désactivée
		/// </summary>
		[EnumMember]
		[ElementTypeToEventType(ElementType.User)]
		DesyncUser,
		[EnumMember]
		AdvanceValidated,
		[EnumMember]
		AdvanceClosed,
		[EnumMember]
		BookingValidated,
		[EnumMember]
		FormToSign,
		[EnumMember]
		AutoReject,
		[EnumMember]
		MissionStateChanged,
		[EnumMember]
		MissionStateChangedStateNew,
		[EnumMember]
		MissionOrderStateChangedStateNew,
		[EnumMember]
		MissionStateChangedCancelledByUser,
		[EnumMember]
		MissionStateChangedDispute,
		[EnumMember]
		MissionStateChangedValidationOnHold,
		[EnumMember]
		MissionStateChangedExceptionnalCheck,
		[EnumMember]
		MissionStateChangedCancelAccounting,
		[EnumMember]
		AutomaticValidatedMissionAfterExport,
		[EnumMember]
		AllMyHistory,
		[EnumMember]
		OtherEvent,
		[EnumMember]
		VehicleConfigurationChanged,
		[EnumMember]
		ConfirmationAdress,
		[EnumMember]
		BookingCommandSubmittedSynchro,
		[EnumMember]
		Ready,
		[EnumMember]
		AdministrativeAvanceSubmitted,
		[EnumMember]
		ReadyForSubmit,
		[EnumMember]
		BookingRequestSubmitted,
		[EnumMember]
		BookingRequestModified,
		[EnumMember]
		BookingRequestRequestChanged,
		[EnumMember]
		VehicleReadyForCheckin,
		[EnumMember]
		Paid,
		[EnumMember]
		BookingConfirmed,
		[EnumMember]
		Registered,
		[EnumMember]
		BookingRejected,
		[EnumMember]
		BookingCancelled,
		[EnumMember]
		Clean,
		[EnumMember]
		AuditResetToHarmonization,
		[EnumMember]
		AuditResetToHarmonized,
		[EnumMember]
		AuditResetToReceived,
		[EnumMember]
		CardDeleted,
		[EnumMember]
		BookingRequestDeleted,
		[EnumMember]
		AdvanceCancellation,
		[EnumMember]
		None = 0,
		MissionCreated = CreateMission,
		MissionValidated = ValidateMission,
		MissionSubmitted = SubmitMission,
		MissionClosed = CloseMission,
		MissionOrderCreated = CreateMissionOrder,
		MissionOrderValidated = ValidateMissionOrder,
		MissionOrderSubmitted = SubmitMissionOrder,
		MissionOrderClosed = CloseMissionOrder,
		CardCreated = RequestVirtualCard,
		CardDisabled = DisableVirtualCard,
		AutoApproved = RequestVirtualCardAndAutoApproved,
		Submit = RequestVirtualCard,
		Validate = ValidateVirtualCard,
		Reject = RejectVirtualCard,
		Approve = ApproveVirtualCard,
		Disable = DisableVirtualCard,
		MissionStateChangedSubmitted = SubmitMission,
		MissionStateChangedSubmittedWithReviewer = ReviewAndSubmitMission,
		MissionStateChangedRejected = RejectMission,
		MissionStateChangedValidated = ValidateMission,
		MissionOrderStateChangedSubmitted = SubmitMissionOrder,
		MissionOrderStateChangedSubmittedWithReviewer = ReviewAndSubmitMissionOrder,
		MissionOrderStateChangedRejected = RejectMissionOrder,
		MissionOrderStateChangedValidated = ValidateMissionOrder,
		MissionOrderStateChangedCancelledByUser = CancelMissionOrder,
		MissionStateChangedOnValidationOnHold = MissionStateChangedValidationOnHold,
		Reimbursed = ReimburseMission,
		Rejected = RejectMission,
		CardValidated = ValidateVirtualCard,
		CardRejected = RejectVirtualCard,
	}
}

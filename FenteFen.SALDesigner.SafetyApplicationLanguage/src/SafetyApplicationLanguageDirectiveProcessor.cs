using System;
using System.IO;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Reflection;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.TextTemplating;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// An implementation of the DSL transform directive processor
	/// </summary>
	public sealed class SafetyApplicationLanguageDirectiveProcessor : SafetyApplicationLanguageDirectiveProcessorBase
	{
	}

	/// <summary>
	/// An implementation of the SafetyApplicationLanguage DSL transform directive processor base class.
	/// </summary>
	public class SafetyApplicationLanguageDirectiveProcessorBase : RequiresProvidesDirectiveProcessor
	{
		/// <summary>
		/// The name of the directive processor.
		/// </summary>
		public const string SafetyApplicationLanguageDirectiveProcessorName = "SafetyApplicationLanguageDirectiveProcessor";

		// The name of the 'required' parameter specifying the model file.
		private const string requiresFileParameter = "FileName";

		// The name of the 'required' parameter specifying the name of a validation.
		// If this parameter is omitted no validation is performed.
		private const string requiresValidationParameter = "Validation";

		// The default name of the 'provided' member and variable referencing the domain model within the template.
		private const string providesModelParameter = "SafetyApplication";
		/// <summary>
		/// The default value and the provided name are the same string, so a template that does not
		/// rename the model gets a property called SafetyApplication.
		/// </summary>
		private const string defaultProvidesModelParameter = "SafetyApplication";


		// The name of the directive this processor supports.
		private const string supportedDirectiveName = "SafetyApplicationLanguage";

		// A flag indicating whether the 'one-time' code block has been generated.
		private bool oneTimeCodeGenerated;

		/// <summary>
		/// Gets the friendly name of the processor used when reporting errors.
		/// </summary>
		protected override string FriendlyName
		{
			get { return SafetyApplicationLanguageDirectiveProcessorName; }
		}

		/// <summary>
		/// Returns true if the specified directive name is supported by the processor.
		/// </summary>
		/// <param name="directiveName">The directive name.</param>
		/// <returns>True if the directive is supported.</returns>
		public override bool IsDirectiveSupported(string directiveName)
		{
			// Directive names match case-insensitively, so "safetyapplicationlanguage" is accepted
			// too.
			return StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0;
		}

		/// <summary>
		/// Starts a processing run.
		/// </summary>
		/// <param name="languageProvider">The language provider.</param>
		/// <param name="templateContents">The text of the template.</param>
		/// <param name="errors">Any errors detected.</param>
		public override void StartProcessingRun(CodeDomProvider languageProvider, String templateContents, CompilerErrorCollection errors)
		{
			// Make sure that we include one-time code for next time
			this.oneTimeCodeGenerated = false;
			// The flag is reset before the base run starts so that the first directive of every
			// run emits the shared members again.
			base.StartProcessingRun(languageProvider, templateContents, errors);
		}

		/// <summary>
		/// Initializes the dictionary with directive arguments that are defined as 'requires'.
		/// i.e. the arguments are required to be specified as part of the directive, and they 
		/// are provided to the processor by the text templating engine.
		/// </summary>
		/// <param name="directiveName">Name of the directive.</param>
		/// <param name="requiresDictionary">The 'required' arguments dictionary.</param>
		protected override void InitializeRequiresDictionary(string directiveName, IDictionary<string, string> requiresDictionary)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				// A null default makes FileName mandatory, while the empty default for Validation
				// lets it be omitted, which turns validation off.
				requiresDictionary[requiresFileParameter] = null;
				requiresDictionary[requiresValidationParameter] = string.Empty;
			}
		}

		/// <summary>
		/// Initializes the dictionary with directive arguments that are defined as 'provides'.
		/// i.e. the arguments will be provided by this code by means of that transform.
		/// </summary>
		/// <param name="directiveName">Name of the directive.</param>
		/// <param name="providesDictionary">The 'provides' arguments dictionary.</param>
		protected override void InitializeProvidesDictionary(string directiveName, IDictionary<string, string> providesDictionary)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				providesDictionary[providesModelParameter] = defaultProvidesModelParameter;
			}
		}

		/// <summary>
		/// Generates the transform code in the form of a one-time construct (i.e. member variables and methods that
		/// can occur only once - as multiple instances are not supported by the host engine.
		/// </summary>
		/// <param name="directiveName">Name of the directive.</param>
		/// <param name="codeBuffer">The buffer to append code to.</param>
		/// <param name="languageProvider">The provider.</param>
		/// <param name="requiresArguments">The 'requires' parameters (as defined previously).</param>
		/// <param name="providesArguments">The 'provides' parameters (as defined previously).</param>
		protected override void GenerateTransformCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
            // With no language provider nothing is written and the one-time flag stays unset.
            if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0 && languageProvider != null)
            {
                // Declare the domain model
                CodeMemberField domainModelValue = new CodeMemberField();
                // The field name is the lower-cased provided name plus "Value", so
                // "SafetyApplication" gives "safetyapplicationValue"; the load code assigns the
                // same name, and both must stay in step.
                domainModelValue.Name = providesArguments[providesModelParameter].ToLower(CultureInfo.InvariantCulture) + "Value";
                domainModelValue.Type = new CodeTypeReference(typeof(SafetyApplication));
                domainModelValue.Attributes = MemberAttributes.Private;

                // Declare the domain model property
                CodeMemberProperty domainModel = new CodeMemberProperty();
                domainModel.Name = providesArguments[providesModelParameter];
                domainModel.Type = new CodeTypeReference(typeof(SafetyApplication));
                domainModel.Attributes = MemberAttributes.Private;
                // The setter is not defined
                domainModel.HasSet = false;
                domainModel.HasGet = true;
                domainModel.GetStatements.Add(
                    new CodeMethodReturnStatement(
                        new CodeFieldReferenceExpression(
                            new CodeThisReferenceExpression(),
                            domainModelValue.Name)));

                CodeMemberMethod convertPathMethod = null;

                // Only generate the conversion method if this is the first run and the template file exists.
                if (!this.oneTimeCodeGenerated && File.Exists(this.Host.TemplateFile))
                {
                    // Convert modeling path method
                    // public string ConvertSafetyApplicationRelativePathToTemplateRelativePath(path)
                    // {
                    //     string modelPath = <modelfilename>
                    //     string templatePath = <templatefilename>
                    //     return Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation.ConvertModelRelativePathToTemplateRelativePath(modelPath, templatePath, path); 
                    // }
                    convertPathMethod = new CodeMemberMethod();
                    convertPathMethod.Name = "ConvertSafetyApplicationRelativePathToTemplateRelativePath";
                    convertPathMethod.ReturnType = new CodeTypeReference(typeof(string));
                    convertPathMethod.Parameters.Add(new CodeParameterDeclarationExpression(typeof(string), "path"));
                    convertPathMethod.Attributes = MemberAttributes.Public;

                    // The model path was resolved earlier in PostProcessArguments and is embedded
                    // as a literal, so the generated code does not look it up again.
                    CodeVariableDeclarationStatement statement = new CodeVariableDeclarationStatement(typeof(string), "modelPath", new CodePrimitiveExpression(requiresArguments[requiresFileParameter]));
                    convertPathMethod.Statements.Add(statement);

                    statement = new CodeVariableDeclarationStatement(typeof(string), "templatePath", new CodePrimitiveExpression(this.Host.TemplateFile));
                    convertPathMethod.Statements.Add(statement);

                    CodeMethodReturnStatement ret = new CodeMethodReturnStatement(
                        new CodeMethodInvokeExpression(
                            new CodeMethodReferenceExpression(
                                new CodeTypeReferenceExpression("Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation"),
                                "ConvertModelRelativePathToTemplateRelativePath"),
                            new CodeExpression[]{
												new CodeVariableReferenceExpression("modelPath"),
                                                new CodeVariableReferenceExpression("templatePath"),
                                                new CodeVariableReferenceExpression("path")}));

                    convertPathMethod.Statements.Add(ret);
                }

                // Generate the code into the string builder
                CodeGeneratorOptions options = new CodeGeneratorOptions();
                options.BlankLinesBetweenMembers = true;
                options.IndentString = "    ";
                options.VerbatimOrder = true;
                options.BracingStyle = "C";
                // The writer wraps the caller's buffer, so code is appended in place and disposing
                // the writer leaves the buffer intact.
                using (StringWriter writer = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
                {
                    languageProvider.GenerateCodeFromMember(domainModelValue, writer, options);
                    languageProvider.GenerateCodeFromMember(domainModel, writer, options);
                    if (convertPathMethod != null)
                    {
                        languageProvider.GenerateCodeFromMember(convertPathMethod, writer, options);
                    }
                }

                // This is set even when the helper was skipped because the template file was
                // missing, so a later directive in the same run will not emit it.
                this.oneTimeCodeGenerated = true;
            }
		}

		/// <summary>
		/// Generates the code that needs to be added before the model property initialization has been called.
		/// </summary>
		/// <param name="directiveName">Name of the directive.</param>
		/// <param name="codeBuffer">The buffer to append code to.</param>
		/// <param name="languageProvider">The provider.</param>
		/// <param name="requiresArguments">The arguments declared as required for this directive.</param>
		protected override void GeneratePreInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
            // Each domain model type is registered through AddDomainModel before the model
            // property is initialised.
            if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0 && languageProvider != null)
            {
                string[] domainModels = new[] { typeof(SafetyApplicationLanguageDomainModel).ToString() };

                CodeGeneratorOptions options = new CodeGeneratorOptions();
                options.BlankLinesBetweenMembers = true;
                options.IndentString = "    ";
                options.VerbatimOrder = true;
                options.BracingStyle = "C";

                using (StringWriter writer = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
                {
                    foreach (string domainModelTypeString in domainModels)
                    {
                        CodeExpressionStatement statement = new CodeExpressionStatement(
                            new CodeMethodInvokeExpression(
                                new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "AddDomainModel"),
                                new CodeExpression[] { new CodeTypeOfExpression(domainModelTypeString) }));

                        languageProvider.GenerateCodeFromStatement(statement, writer, options);
                    }
                }
            }
		}

		/// <summary>
		/// Gets a value indicating whether to load the diagram data.
		/// </summary>
		/// <value><c>true</c> if load diagram data; otherwise, <c>false</c>.</value>
		protected virtual bool LoadDiagramData
		{
			get { return false; }
		}

		/// <summary>
		/// Generates the code for the body of the method that executes the transformation.
		/// </summary>
		/// <param name="directiveName">Name of the directive.</param>
		/// <param name="codeBuffer">The buffer to append code to.</param>
		/// <param name="languageProvider">The provider.</param>
		/// <param name="requiresArguments">The arguments declared as required for this directive.</param>
		protected override void GeneratePostInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
            if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
            {
                // Use the encoding of the model file for the resulting file.
                string modelFile = requiresArguments[requiresFileParameter];

                // Only set the encoding if a model file is actually specified.
                if (!String.IsNullOrEmpty(modelFile) && File.Exists(modelFile))
                {
                    // The output file takes the model file's encoding, but only when the resolved
                    // model path exists.
                    this.Host.SetOutputEncoding(EncodingHelper.GetEncoding(modelFile), false);
                }

                // Generate code into string buffer using the Code DOM
                if (languageProvider != null)
                {
                    // Generate Load code that generates something like this
                    //
				    // safetyapplicationTransaction = null;
				    // try
				    // {
				    //     serializationResult = new SerializationResult();
				    //     safetyapplicationTransaction = this.Store.TransactionManager.BeginTransaction("Load", true);
				    //     safetyapplicationValue = SafetyApplicationLanguageSerializationHelper.Instance.LoadModel(
				    //                 serializationResult, this.Store, <modelFilePath>, null, null, null);
				    //     if (serializationResult.Failed)
				    //     {
				    //         throw new SerializationException(serializationResult);
				    //     }
				    //     safetyapplicationTransaction.Commit();
				    // }
				    // finally
				    // {
				    //     dispose the transaction
				    // }

                    string modelValueVariable = providesArguments[providesModelParameter].ToLower(CultureInfo.InvariantCulture) + "Transaction";

                    // The transaction variable starts as null so the finally block can tell
                    // whether BeginTransaction was reached before disposing.
                    CodeVariableDeclarationStatement transactionDef = new CodeVariableDeclarationStatement(
                        new CodeTypeReference(typeof(Transaction)),
                        modelValueVariable,
                        new CodePrimitiveExpression(null));

                    CodeStatement disposeTransaction = new CodeConditionStatement(
                        new CodeBinaryOperatorExpression(
                            new CodeVariableReferenceExpression(modelValueVariable),
                            CodeBinaryOperatorType.IdentityInequality,
                            new CodePrimitiveExpression(null)),
                        new CodeStatement[] { new CodeExpressionStatement(
							    new CodeMethodInvokeExpression(
								    new CodeVariableReferenceExpression(modelValueVariable),
								    "Dispose")) });

                    List<CodeStatement> modelLoadCode = new List<CodeStatement>();

                    CodeVariableDeclarationStatement serializationResultDeclaration = new CodeVariableDeclarationStatement(
                        new CodeTypeReference(typeof(SerializationResult)),
                        "serializationResult",
                        new CodeObjectCreateExpression(new CodeTypeReference(typeof(SerializationResult)), new CodeExpression[] { }));

                    CodeMethodInvokeExpression loadExp;
                    CodeMethodInvokeExpression enableDiagramRulesExp = null;
                    CodeVariableDeclarationStatement diagramFileNameDeclaration = null;
                    CodeAssignStatement diagramFileNameAssignment = null;
                    // Load model code
                    if (this.LoadDiagramData)
                    {
                        // Diagram rules are switched on for the store before loading, so diagram
                        // data is handled by the rules during the load.
                        enableDiagramRulesExp = new CodeMethodInvokeExpression(
                                new CodeMethodReferenceExpression(new CodeTypeReferenceExpression(typeof(SafetyApplicationLanguageDomainModel).Name),
                                      "EnableDiagramRules"),
                                new CodeExpression[]
								{
									// Always require the source store to be explicitly specified
									new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
								});

                        diagramFileNameDeclaration = new CodeVariableDeclarationStatement(
                            new CodeTypeReference("System.String"),
                            "diagramFileName");

                        // The diagram file name is the model path with ".diagram" appended, so
                        // "model.sal" gives "model.sal.diagram".
                        diagramFileNameAssignment = new CodeAssignStatement(
                            new CodeVariableReferenceExpression("diagramFileName"),
                            new CodeBinaryOperatorExpression(
                                new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
                                CodeBinaryOperatorType.Add,
                                new CodePrimitiveExpression(".diagram")));

                        loadExp = new CodeMethodInvokeExpression(
                                new CodeMethodReferenceExpression(new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(SafetyApplicationLanguageSerializationHelper)), "Instance"), "LoadModelAndDiagram"),
                                new CodeExpression[]
								{
                                    new CodeVariableReferenceExpression("serializationResult"),
									// Always require the source store to be explicitly specified
									new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
									// Modeling model file path
									new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
                                    new CodeVariableReferenceExpression("diagramFileName"),
									new CodePrimitiveExpression(null),
									new CodePrimitiveExpression(null),
									new CodePrimitiveExpression(null),
								});
                    }
                    else
                    {
                        loadExp = new CodeMethodInvokeExpression(
                                new CodeMethodReferenceExpression(new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(SafetyApplicationLanguageSerializationHelper)), "Instance"), "LoadModel"),
                                new CodeExpression[]
								{
                                    new CodeVariableReferenceExpression("serializationResult"),
									// Always require the source store to be explicitly specified
									new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
									// Modeling model file path
									new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
									new CodePrimitiveExpression(null),
									new CodePrimitiveExpression(null),
									new CodePrimitiveExpression(null),
								});
                    }

                    CodeAssignStatement loadAssignmentExp = new CodeAssignStatement(
                        new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), providesArguments[providesModelParameter].ToLower(CultureInfo.InvariantCulture) + "Value"),
                        loadExp);

                    modelLoadCode.Add(serializationResultDeclaration); // Declaration of serializationResult

                    // The load runs inside a "Load" transaction so that it takes effect only on
                    // Commit; on a failure the finally block disposes it without committing.
                    modelLoadCode.Add(new CodeAssignStatement(
                        new CodeVariableReferenceExpression(modelValueVariable),
                        new CodeMethodInvokeExpression(
                            new CodePropertyReferenceExpression(
                                new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"), "TransactionManager"),
                            "BeginTransaction", new CodePrimitiveExpression("Load"), new CodePrimitiveExpression(true))));

                    // Load the domain model when the transaction was started.
                    modelLoadCode.Add(loadAssignmentExp);

                    // A failed load throws before Commit, so a partly read model is never
                    // committed.
                    modelLoadCode.Add(new CodeConditionStatement(
                        new CodePropertyReferenceExpression(new CodeVariableReferenceExpression("serializationResult"), "Failed"),
                        new CodeStatement[] { new CodeThrowExceptionStatement(
						    new CodeObjectCreateExpression(new CodeTypeReference(typeof(SerializationException)), new CodeVariableReferenceExpression("serializationResult"))) }));

                    // Close the transaction associated with the deserialized domain model
                    modelLoadCode.Add(
                        new CodeExpressionStatement(
                            new CodeMethodInvokeExpression(new CodeVariableReferenceExpression(modelValueVariable), "Commit")));

                    // No catch clauses, so load failures reach the template host and only the
                    // disposal runs here.
                    CodeTryCatchFinallyStatement tryCatchFinally = new CodeTryCatchFinallyStatement(
                        modelLoadCode.ToArray(),
                        new CodeCatchClause[0],
                        new CodeStatement[] { disposeTransaction });

                    string validationType = requiresArguments[requiresValidationParameter];
                    CodeMethodInvokeExpression validate = null;
                    // Validation runs only when a Validation name is given, and it runs after the
                    // transaction is closed.
                    if (!String.IsNullOrEmpty(validationType))
                    {
                        // Generate validation code
                        validate = new CodeMethodInvokeExpression(
                            new CodeThisReferenceExpression(), "ValidateStore",
                            new CodeExpression[] { 
								new CodePrimitiveExpression(validationType),
								new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Errors")			
							});
                    }

                    // Add the generated code to the code buffer stream.
                    CodeGeneratorOptions options = new CodeGeneratorOptions();
                    options.BlankLinesBetweenMembers = true;
                    options.IndentString = "    ";
                    options.VerbatimOrder = true;
                    options.BracingStyle = "C";

                    using (StringWriter writer = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
                    {
                        // The order of output matters: rules are enabled, then the diagram name is
                        // declared, then the transaction variable is declared before the try block
                        // that uses it, and validation comes last.
                        if (enableDiagramRulesExp != null)
                        {
                            languageProvider.GenerateCodeFromStatement(new CodeExpressionStatement(enableDiagramRulesExp), writer, options);
                        }

                        if (diagramFileNameDeclaration != null)
                        {
                            languageProvider.GenerateCodeFromStatement(diagramFileNameDeclaration, writer, options);
                            languageProvider.GenerateCodeFromStatement(diagramFileNameAssignment, writer, options);
                        }

                        languageProvider.GenerateCodeFromStatement(transactionDef, writer, options);
                        languageProvider.GenerateCodeFromStatement(tryCatchFinally, writer, options);

                        if (validate != null)
                        {
                            languageProvider.GenerateCodeFromStatement(new CodeExpressionStatement(validate), writer, options);
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Post-processes a directive's arguments.
		/// This method resolves model files so they can be shared between T4 and the host.
		/// </summary>
		/// <param name="directiveName">The directive name.</param>
		/// <param name="requiresArguments">The requires arguments.</param>
		/// <param name="providesArguments">The provides arguments.</param>
		protected override void PostProcessArguments(string directiveName, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
            if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
            {
                // The file name will be resolved relative to the template file 
                // and it will be substituted in the requires arguments collection.
                requiresArguments[requiresFileParameter] = this.Host.ResolvePath(requiresArguments[requiresFileParameter]);
            }
		}

		/// <summary>
		/// Returns the set of names spaces that should be imported when compiling the generated processing code.
		/// </summary>
		/// <returns>The string array of namespaces.</returns>
		public override string[] GetImportsForProcessingRun()
		{
            return new List<string>(base.GetImportsForProcessingRun())
			{
                "Microsoft.VisualStudio.Modeling",
                "System.CodeDom.Compiler",
                typeof(SafetyApplicationLanguageDomainModel).Namespace
			}.ToArray();
		}

		/// <summary>
		/// Returns the set of assemblies that should be referenced when compiling the generated processing code.
		/// </summary>
		/// <returns>The string array of assemblies.</returns>
		public override string[] GetReferencesForProcessingRun()
		{
            // The last entry is a plain assembly name rather than a path, so the host has to
            // resolve it itself.
            return new List<string>(base.GetReferencesForProcessingRun())
			{
                this.GetType().Assembly.Location,
                typeof(Microsoft.VisualStudio.Modeling.Diagrams.Diagram).Assembly.Location,
                typeof(Microsoft.VisualStudio.Modeling.Store).Assembly.Location,
                "Microsoft.VisualStudio.TextTemplating.Modeling"
			}.ToArray();
		}
		
	}
}

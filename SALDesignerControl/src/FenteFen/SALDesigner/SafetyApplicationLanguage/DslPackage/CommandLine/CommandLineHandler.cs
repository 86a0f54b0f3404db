/*
 * Runs a script of commands separated by semicolons against one SafetyApplication as a single
 * all-or-nothing transaction. Commands are registered in order through AddCommandLine, which also
 * passes them the application. For each statement, the first registered command whose CanExecute
 * accepts it is executed. If a statement finds no command that accepts it, or throws before
 * finishing, the remaining statements are skipped, everything is rolled back and Execute returns
 * false.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class CommandLineHandler
    {
        private List<CommandLineBase> mCommandLineBases;
        private SafetyApplication mSafety;

        public CommandLineHandler(SafetyApplication safety)
        {
            this.mCommandLineBases = new List<CommandLineBase>();
            this.mSafety = safety;
        }

        /// <summary>
        /// Registration order sets priority: when several commands could accept the same text, the
        /// one added first wins.
        /// </summary>
        public void AddCommandLine(CommandLineBase newCommandLine)
        {
            newCommandLine.Safety = this.mSafety;
            this.mCommandLineBases.Add(newCommandLine);
        }

        public void RemoveCommandLines()
        {
            this.mCommandLineBases.Clear();
        }

        public bool Execute(string commandLineText)
        {
            bool result = false;

            List<string> commandLines = new List<string>();
            // commandLineText must not be null. For example "safeAnd A1 Net1; A1->In1 = x ;"
            // becomes the two statements "safeAnd A1 Net1" and "A1->In1 = x", and pieces that are
            // only whitespace are dropped.
            commandLines = commandLineText.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => !string.IsNullOrEmpty(x)).ToList();

            // Text that is empty or has only separators and whitespace returns false without
            // opening a transaction.
            if (1 <= commandLines.Count)
            {
                result = true;

                // The transactions the commands open inside Execute are nested in this one, so the
                // rollback below also undoes statements that had already committed their own work.
                using (Microsoft.VisualStudio.Modeling.Transaction tx = mSafety.Store.TransactionManager.BeginTransaction("Execute CommandLine"))
                {
                    foreach (string commandLine in commandLines)
                    {
                        bool executed = false;

                        // An exception from CanExecute or Execute is caught here. Because executed
                        // is set only after Execute returns, a throwing statement counts as not
                        // executed.
                        try
                        {
                            foreach (CommandLineBase cl in this.mCommandLineBases)
                            {
                                if (cl.CanExecute(commandLine))
                                {
                                    cl.Execute(commandLine);
                                    executed = true;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                        // The first failed statement ends the loop; the statements after it are
                        // never tried.
                        if (!executed)
                        {
                            result = false;
                            break;
                        }
                    }

                    if (result)
                    {
                        tx.Commit();
                    }
                    else
                    {
                        tx.Rollback();
                    }
                }
            }

            return result;
        }
    }
}

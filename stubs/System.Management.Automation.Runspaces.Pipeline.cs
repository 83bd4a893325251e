// System.Management.Automation.Runspaces.Pipeline と Runspace.CreatePipeline() の代用品（スタンドイン）。
// 参照している PowerShellStandard.Library 5.1.1 にはこの2つが無いため、common_drive が使うメンバーだけを、
// 同じ Runspace 上の PowerShell オブジェクトにコマンドを渡して実行する形で用意する。
using System.Collections.ObjectModel;

namespace System.Management.Automation.Runspaces
{
    public static class RunspacePipelineExtensions
    {
        /// <summary>パイプライン作成</summary>
        public static Pipeline CreatePipeline(this Runspace runspace)
        {
            return new Pipeline(runspace);
        }
    }

    public class Pipeline
    {
        private readonly Runspace runspace;
        private readonly PSCommand command = new PSCommand();

        public Pipeline(Runspace runspace)
        {
            this.runspace = runspace;
        }

        /// <summary>パイプラインのコマンド（追加順に繋ぐ）</summary>
        public CommandCollection Commands
        {
            get { return command.Commands; }
        }

        /// <summary>実行</summary>
        public Collection<PSObject> Invoke()
        {
            // A new PowerShell runs the commands on each call, so Invoke can repeat; a real
            // Pipeline is invoked only once.
            using (PowerShell ps = PowerShell.Create())
            {
                ps.Runspace = runspace;
                ps.Commands = command;
                return ps.Invoke();
            }
        }
    }
}

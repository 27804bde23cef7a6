/*
 * Holds an e-mail template as a change-notifying business object: its subject, its body text and
 * the SMTP account that sends it. Each setter returns early on an equal value, so only real
 * changes raise PropertyChanged.
 */
using Infra.repositorios.repUtils;

namespace Domain.Administracao
{
  public class ModeloDeEmailBO : BasicBO
  {
    private string assunto;
    public string Assunto { get => assunto; set { if (assunto == value) return; assunto = value; OnPropertyChanged(PropertyNames.Assunto); } }

    private string texto;
    public string Texto { get => texto; set { if (texto == value) return; texto = value; OnPropertyChanged(PropertyNames.Texto); } }

    private ContaDeEmail conta;
    /// <summary>
    /// ContaDeEmail defines no equality of its own, so a new instance with the same settings still
    /// counts as a change.
    /// </summary>
    public ContaDeEmail Conta { get => conta; set { if (conta == value) return; conta = value; OnPropertyChanged(PropertyNames.Conta); } }

    // A conta SMTP que envia os e-mails do modelo.
    public class ContaDeEmail
    {
      public string ServidorSMTP { get; set; }
      public int Porta { get; set; }
      public string Usuario { get; set; }
      public string Senha { get; set; }
      public string Token { get; set; }
      public bool IsSslHabilitado { get; set; }
      public string EmailParaResposta { get; set; }
    }
  }
}

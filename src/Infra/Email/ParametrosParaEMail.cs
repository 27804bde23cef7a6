/*
 * Carries what EmailSender.Send reads: SMTP host, port, optional login, SSL flag, sender,
 * recipients, reply-to text, subject and HTML body. Destinatarios starts as an empty list, ready
 * for adding.
 */
using System.Collections.Generic;

namespace Infra.Email
{
  public class ParametrosParaEMail
  {
    public string Host { get; set; }
    public int Porta { get; set; }
    public string NomeDoUsuario { get; set; }
    public string Senha { get; set; }
    public string Token { get; set; }
    public bool IsSslHabilitado { get; set; }
    public string Remetente { get; set; }
    public List<string> Destinatarios { get; set; } = new List<string>();
    // Um ou mais endereços separados por ";" ou ",".
    public string EmailsParaResposta { get; set; }
    public string Assunto { get; set; }
    // Corpo em HTML.
    public string Texto { get; set; }
  }
}

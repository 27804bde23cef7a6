/*
 * Builds an HTML MailMessage from a ParametrosParaEMail and sends it in one call through a new
 * SmtpClient. Both are disposed when Send returns or throws.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace Infra.Email
{
  public class EmailSender
  {
    // Envia o e-mail em HTML pelo servidor SMTP dos parâmetros, com os anexos dados (ou nenhum).
    public void Send(ParametrosParaEMail parametros, List<Attachment> anexos)
    {
      using (var mensagem = new MailMessage { From = new MailAddress(parametros.Remetente), Subject = parametros.Assunto, Body = parametros.Texto, IsBodyHtml = true })
      using (var cliente = new SmtpClient(parametros.Host, parametros.Porta) { EnableSsl = parametros.IsSslHabilitado })
      {
        parametros.Destinatarios.ForEach(mensagem.To.Add);
        foreach (var endereco in (parametros.EmailsParaResposta ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
          mensagem.ReplyToList.Add(endereco.Trim());
        anexos?.ForEach(mensagem.Attachments.Add);
        // Without a user name, no credentials are set at all.
        if (!string.IsNullOrEmpty(parametros.NomeDoUsuario))
          cliente.Credentials = new NetworkCredential(parametros.NomeDoUsuario, parametros.Senha);
        cliente.Send(mensagem);
      }
    }
  }
}

/*
 * Declares one write that takes a linked-server name, an OS number and a situação string.
 */
namespace Domain.interfaces
{
    public interface IIntegracaoOSJMKRepository
    {
        void AtualizaSituacao(string nomeDoLinkedServer, int numeroDaOS, string situacao);
    }
}

/*
 * Declares inserting a LeituraFrotasBO and updating or deleting sequences of ExcecaoFrotasProxy
 * items.
 */
using Domain.Frotas;
using DataTransfer.Proxy;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ILeituraFrotasRepository
    {
        void Inclui(LeituraFrotasBO leitura);
        void AtualizaExcecoes(IEnumerable<ExcecaoFrotasProxy> excecoes);
        void ExcluiExcecoes(IEnumerable<ExcecaoFrotasProxy> excecoes);
    }
}

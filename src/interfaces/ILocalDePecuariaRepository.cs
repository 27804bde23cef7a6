/*
 * Declares storage for pecuária locations: listing returns LocalDePecuariaDTO projections, while
 * single reads and saves use LocalDePecuariaBO.
 */
using Domain.Pecuaria;
using DataTransfer.DTO;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ILocalDePecuariaRepository
    {
        List<LocalDePecuariaDTO> ListaLocais();
        LocalDePecuariaBO Consulta(int idLocal);
        void Salva(LocalDePecuariaBO local);
        void Exclui(int idLocal);
    }
}
